/*
 * A request that names one WatchRequestCode, fixed at construction.
 */
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class WatchKitRequest
	{
		public WatchRequestCode RequestCode { get; private set; }

		public WatchKitRequest (WatchRequestCode requestCode)
		{
			RequestCode = requestCode;
		}
	}
}

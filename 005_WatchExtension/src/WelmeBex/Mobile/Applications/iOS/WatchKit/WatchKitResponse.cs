/*
 * Base for replies: it fixes the request code at construction and makes each subclass turn itself
 * into a string-keyed dictionary.
 */
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public abstract class WatchKitResponse
	{
		public WatchRequestCode RequestCode { get; private set; }

		public abstract NSDictionary<NSString, NSObject> GetResponse();

		public WatchKitResponse(WatchRequestCode requestCode)
		{
			RequestCode = requestCode;
		}
	}
}

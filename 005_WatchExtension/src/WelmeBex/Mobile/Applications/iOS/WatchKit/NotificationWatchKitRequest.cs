/*
 * A request that carries a notification's fire date, alert action and alert body; all three can be
 * set only from inside the class.
 */
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class NotificationWatchKitRequest : WatchKitRequest
	{
		public NSDate FireDate { get; private set; }

		public string AlertAction { get; private set; }

		public string AlertBody { get; private set; }
	}
}

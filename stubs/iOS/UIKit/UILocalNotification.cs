// Stand-in of iOS's UIKit.UILocalNotification (host): a notification the app schedules for itself.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A local notification.
	/// </summary>
	public class UILocalNotification : NSObject
	{
		/// <summary>
		/// The text shown.
		/// </summary>
		public string AlertBody { get; set; }

		/// <summary>
		/// The title shown above the text.
		/// </summary>
		public string AlertTitle { get; set; }

		/// <summary>
		/// When the notification is delivered (null: at once).
		/// </summary>
		public NSDate FireDate { get; set; }

		/// <summary>
		/// The app's own values sent with the notification.
		/// </summary>
		public NSDictionary UserInfo { get; set; }

		/// <summary>
		/// The number on the app's icon when the notification is delivered.
		/// </summary>
		public nint ApplicationIconBadgeNumber { get; set; }
	}
}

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
	}
}

// Stand-in of iOS's Foundation.NSNotificationEventArgs (host): a notification passed to an event handler.
using System;

namespace Foundation
{
	/// <summary>
	/// Event data that carries a notification.
	/// </summary>
	public class NSNotificationEventArgs : EventArgs
	{
		/// <summary>
		/// Wraps the notification.
		/// </summary>
		public NSNotificationEventArgs(NSNotification notification)
		{
			Notification = notification;
		}

		/// <summary>
		/// The notification.
		/// </summary>
		public NSNotification Notification { get; private set; }
	}
}

// Stand-in of iOS's UIKit.UIApplication local notifications (host): as on iOS 10 and later, requests of the notification center.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UserNotifications;

namespace UIKit
{
	public partial class UIApplication
	{
		readonly Dictionary<string, UILocalNotification> localNotifications = new Dictionary<string, UILocalNotification>();

		/// <summary>
		/// Schedules the notification: a request of the notification center (UNUserNotificationCenter.Current) with
		/// its title and text, delivered at its fire date (at once without one).
		/// </summary>
		public void ScheduleLocalNotification(UILocalNotification notification)
		{
			string identifier = Guid.NewGuid().ToString();
			UNMutableNotificationContent content = new UNMutableNotificationContent { Title = notification.AlertTitle, Body = notification.AlertBody };
			double seconds = notification.FireDate == null ? 0 : Math.Max(0, ((DateTime)notification.FireDate - DateTime.UtcNow).TotalSeconds);
			lock (localNotifications)
			{
				localNotifications[identifier] = notification;
			}
			UNUserNotificationCenter.Current.AddNotificationRequest(UNNotificationRequest.FromIdentifier(identifier, content, UNTimeIntervalNotificationTrigger.CreateTrigger(seconds, false)), null);
		}

		/// <summary>
		/// The notifications scheduled that are not delivered yet.
		/// </summary>
		public UILocalNotification[] ScheduledLocalNotifications
		{
			get
			{
				UNNotificationRequest[] pending = null;
				UNUserNotificationCenter.Current.GetPendingNotificationRequests(requests => pending = requests);
				lock (localNotifications)
				{
					return pending.Where(r => localNotifications.ContainsKey(r.Identifier)).Select(r => localNotifications[r.Identifier]).ToArray();
				}
			}
		}

		/// <summary>
		/// Withdraws a scheduled notification that is not delivered yet.
		/// </summary>
		public void CancelLocalNotification(UILocalNotification notification)
		{
			string[] identifiers;
			lock (localNotifications)
			{
				identifiers = localNotifications.Where(p => p.Value == notification).Select(p => p.Key).ToArray();
			}
			UNUserNotificationCenter.Current.RemovePendingNotificationRequests(identifiers);
		}
	}
}

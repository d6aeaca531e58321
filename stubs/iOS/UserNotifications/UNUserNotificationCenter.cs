// Stand-in of iOS's UserNotifications.UNUserNotificationCenter (host): keeps the app's notification requests; each is delivered when its trigger's time has passed.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace UserNotifications
{
	/// <summary>
	/// The app's notifications: the requests waiting for their trigger, and those delivered. The host has no
	/// permission prompt: permission is given. A time-interval request is delivered (on the main thread) once its
	/// interval has passed; nothing is shown on screen, as iOS shows nothing while the app is in front.
	/// </summary>
	public class UNUserNotificationCenter : NSObject
	{
		static UNUserNotificationCenter current = new UNUserNotificationCenter();

		readonly List<UNNotificationRequest> pending = new List<UNNotificationRequest>();
		readonly List<UNNotification> delivered = new List<UNNotification>();
		readonly List<UNNotificationCategory> categories = new List<UNNotificationCategory>();

		/// <summary>
		/// The app's notification center.
		/// </summary>
		public static UNUserNotificationCenter Current
		{
			get { return current; }
		}

		/// <summary>
		/// Forgets the requests, notifications and categories (the host's reset).
		/// </summary>
		internal static void Reset()
		{
			current = new UNUserNotificationCenter();
		}

		/// <summary>
		/// Asks for permission to notify; the host grants it.
		/// </summary>
		public void RequestAuthorization(UNAuthorizationOptions options, Action<bool, NSError> completionHandler)
		{
			completionHandler(true, null);
		}

		/// <summary>
		/// The kinds of notifications the app posts, with their actions.
		/// </summary>
		public void SetNotificationCategories(NSSet<UNNotificationCategory> categories)
		{
			lock (this.categories)
			{
				this.categories.Clear();
				this.categories.AddRange(categories);
			}
		}

		/// <summary>
		/// Schedules the request: it waits for its trigger, then is delivered; a request with the identifier of one
		/// waiting replaces it.
		/// </summary>
		public void AddNotificationRequest(UNNotificationRequest request, Action<NSError> withCompletionHandler)
		{
			lock (pending)
			{
				pending.RemoveAll(r => r.Identifier == request.Identifier);
				pending.Add(request);
			}
			UNTimeIntervalNotificationTrigger trigger = request.Trigger as UNTimeIntervalNotificationTrigger;
			NSTimer.CreateScheduledTimer(trigger == null ? 0 : trigger.TimeInterval, timer => deliver(request));
			if (withCompletionHandler != null)
			{
				withCompletionHandler(null);
			}
		}

		/// <summary>
		/// Withdraws the requests with the identifiers that still wait for their trigger.
		/// </summary>
		public void RemovePendingNotificationRequests(string[] identifiers)
		{
			lock (pending)
			{
				pending.RemoveAll(r => identifiers.Contains(r.Identifier));
			}
		}

		/// <summary>
		/// Gives the requests waiting for their trigger.
		/// </summary>
		public void GetPendingNotificationRequests(Action<UNNotificationRequest[]> completionHandler)
		{
			lock (pending)
			{
				completionHandler(pending.ToArray());
			}
		}

		/// <summary>
		/// Gives the notifications delivered, oldest first.
		/// </summary>
		public void GetDeliveredNotifications(Action<UNNotification[]> completionHandler)
		{
			lock (pending)
			{
				completionHandler(delivered.ToArray());
			}
		}

		void deliver(UNNotificationRequest request)
		{
			lock (pending)
			{
				if (pending.Remove(request))
				{
					delivered.Add(new UNNotification(request, DateTime.Now));
				}
			}
		}
	}

	/// <summary>
	/// A delivered notification: its request and when it was delivered.
	/// </summary>
	public class UNNotification : NSObject
	{
		internal UNNotification(UNNotificationRequest request, DateTime date)
		{
			Request = request;
			Date = date;
		}

		/// <summary>
		/// The request delivered.
		/// </summary>
		public UNNotificationRequest Request { get; private set; }

		/// <summary>
		/// When it was delivered.
		/// </summary>
		public DateTime Date { get; private set; }
	}

	/// <summary>
	/// What the app asks permission for.
	/// </summary>
	[Flags]
	public enum UNAuthorizationOptions
	{
		Badge = 1,
		Sound = 2,
		Alert = 4
	}
}

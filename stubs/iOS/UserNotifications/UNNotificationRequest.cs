// Stand-in of iOS's UserNotifications.UNNotificationRequest (host): a notification's content and the trigger that delivers it.
using Foundation;

namespace UserNotifications
{
	/// <summary>
	/// A notification to deliver: its identifier, content and trigger.
	/// </summary>
	public class UNNotificationRequest : NSObject
	{
		UNNotificationRequest(string identifier, UNNotificationContent content, UNNotificationTrigger trigger)
		{
			Identifier = identifier;
			Content = content;
			Trigger = trigger;
		}

		/// <summary>
		/// The request with its identifier, content and trigger.
		/// </summary>
		public static UNNotificationRequest FromIdentifier(string identifier, UNNotificationContent content, UNNotificationTrigger trigger)
		{
			return new UNNotificationRequest(identifier, content, trigger);
		}

		/// <summary>
		/// The identifier.
		/// </summary>
		public string Identifier { get; private set; }

		/// <summary>
		/// What the notification says.
		/// </summary>
		public UNNotificationContent Content { get; private set; }

		/// <summary>
		/// When it is delivered.
		/// </summary>
		public UNNotificationTrigger Trigger { get; private set; }
	}

	/// <summary>
	/// What a notification says.
	/// </summary>
	public class UNNotificationContent : NSObject
	{
		/// <summary>
		/// The title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The text under the title.
		/// </summary>
		public string Body { get; set; }

		/// <summary>
		/// The category, which gives the notification's actions.
		/// </summary>
		public string CategoryIdentifier { get; set; }

		/// <summary>
		/// The sound played.
		/// </summary>
		public UNNotificationSound Sound { get; set; }
	}

	/// <summary>
	/// Content that the app fills in.
	/// </summary>
	public class UNMutableNotificationContent : UNNotificationContent
	{
	}

	/// <summary>
	/// A notification's sound.
	/// </summary>
	public class UNNotificationSound : NSObject
	{
		/// <summary>
		/// The system's sound.
		/// </summary>
		public static UNNotificationSound Default { get; } = new UNNotificationSound();
	}

	/// <summary>
	/// When a notification is delivered.
	/// </summary>
	public class UNNotificationTrigger : NSObject
	{
		/// <summary>
		/// Whether it is delivered again and again.
		/// </summary>
		public bool Repeats { get; protected set; }
	}

	/// <summary>
	/// Delivers a notification once a time has passed.
	/// </summary>
	public class UNTimeIntervalNotificationTrigger : UNNotificationTrigger
	{
		/// <summary>
		/// The seconds from scheduling to delivery.
		/// </summary>
		public double TimeInterval { get; private set; }

		/// <summary>
		/// The trigger that delivers after the seconds given.
		/// </summary>
		public static UNTimeIntervalNotificationTrigger CreateTrigger(double timeInterval, bool repeats)
		{
			return new UNTimeIntervalNotificationTrigger { TimeInterval = timeInterval, Repeats = repeats };
		}
	}
}

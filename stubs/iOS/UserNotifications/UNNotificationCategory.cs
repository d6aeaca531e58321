// Stand-in of iOS's UserNotifications.UNNotificationCategory (host): a kind of notification and the actions it offers.
using Foundation;

namespace UserNotifications
{
	/// <summary>
	/// A kind of notification and its actions.
	/// </summary>
	public class UNNotificationCategory : NSObject
	{
		/// <summary>
		/// The category with its identifier and actions.
		/// </summary>
		public static UNNotificationCategory FromIdentifier(string identifier, UNNotificationAction[] actions, string[] intentIdentifiers, UNNotificationCategoryOptions options)
		{
			return new UNNotificationCategory { Identifier = identifier, Actions = actions };
		}

		/// <summary>
		/// The identifier.
		/// </summary>
		public string Identifier { get; private set; }

		/// <summary>
		/// The actions offered.
		/// </summary>
		public UNNotificationAction[] Actions { get; private set; }
	}

	/// <summary>
	/// An action offered with a notification.
	/// </summary>
	public class UNNotificationAction : NSObject
	{
		/// <summary>
		/// The identifier.
		/// </summary>
		public string Identifier { get; protected set; }

		/// <summary>
		/// The button's title.
		/// </summary>
		public string Title { get; protected set; }
	}

	/// <summary>
	/// An action that lets the user type a text.
	/// </summary>
	public class UNTextInputNotificationAction : UNNotificationAction
	{
		/// <summary>
		/// The action with its identifier, title, options and text field.
		/// </summary>
		public static UNTextInputNotificationAction Create(string identifier, string title, UNNotificationActionOptions options, string textInputButtonTitle, string textInputPlaceholder)
		{
			return new UNTextInputNotificationAction { Identifier = identifier, Title = title };
		}
	}

	/// <summary>
	/// How an action behaves.
	/// </summary>
	public enum UNNotificationActionOptions
	{
		None = 0,
		AuthenticationRequired = 1,
		Destructive = 2,
		Foreground = 4
	}

	/// <summary>
	/// How a category behaves.
	/// </summary>
	public enum UNNotificationCategoryOptions
	{
		None = 0,
		CustomDismissAction = 1,
		AllowInCarPlay = 2
	}
}

using System;
using Foundation;
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The battery monitoring's notifications: the actions the user takes on them and the permission to show
	/// them. This host has no notification centre: nothing is shown and permission is never given.
	/// </summary>
	internal sealed class LanromexBatteryNotificationManager
	{
		#region Internal methods

		/// <summary>
		/// Handles the action the user took on a notification, then calls completionHandler.
		/// </summary>
		internal void HandleAction(string actionIdentifier, UILocalNotification localNotification, Action completionHandler, NSDictionary responseInfo = null)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Notification action {0} on \"{1}\"", actionIdentifier, localNotification == null ? null : localNotification.AlertBody);
			if (completionHandler != null)
				completionHandler();
		}

		/// <summary>
		/// Asks the user for permission to show notifications.
		/// </summary>
		internal void RequestNotificationPermissions()
		{
			Global.LogHandler.Log(LogLevels.WARNING, "Notifications are not available: permission not given.");
		}

		/// <summary>
		/// Clears the notifications already shown.
		/// </summary>
		internal void ClearAllExtensionFirstNotifications()
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "No notifications shown to clear.");
		}

		#endregion
	}
}

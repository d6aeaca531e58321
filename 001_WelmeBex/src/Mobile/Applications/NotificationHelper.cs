/*
 * Registers two notification categories, each with one foreground text-input action, and posts
 * local notifications for a nearby beacon, a lost connection and a failed connection. Each Display
 * method asks for alert and sound permission, schedules a one-shot time-interval trigger only when
 * permission is granted, and logs any scheduling error. HandleReceivedLocalNotification turns a
 * beacon notification into an in-app connect prompt wired to AppDelegate.AutoConnectController.
 * Posted content points at these category identifiers, so RegisterNotificationTypes must have run
 * for the connect and retry actions to appear.
 */
using System;

using UIKit;
using CoreLocation;
using Foundation;
using UserNotifications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities;
using System.IO;
using WelmeBex.OBD2;
using WelmeBex.Beacons.Core;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	public class NotificationHelper
	{
		/// <summary>
		/// These identifiers link posted content to the categories registered below; changing only
		/// one side drops the action buttons.
		/// </summary>
		public static readonly string ConnectionNotificationCategoryIdentifier = "ConnectionNotificationCategoryIdentifier";
		public static readonly string FailedConnectionNotificationCategoryIdentifier = "FailedConnectionNotificationCategoryIdentifier";

		/// <summary>
		/// Identifiers that come back with the response when the user picks the connect or retry
		/// action.
		/// </summary>
		public static readonly string ConnectActionIdentifier = "ConnectNotificationActionIdentifier";
		public static readonly string RetryActionIdentifier = "RetryConnectionNotificationActionIdentifier";

		public NotificationHelper ()
		{
		}

		public static void RegisterNotificationTypes()
		{
			// Both actions take text input and bring the app to the foreground; "Text input" is
			// the send button title and "Type" the placeholder.
			UNTextInputNotificationAction connectAction = UNTextInputNotificationAction.Create (ConnectActionIdentifier, RS.Generic_Connect,
				UNNotificationActionOptions.Foreground, "Text input", "Type");

			UNTextInputNotificationAction retryAction = UNTextInputNotificationAction.Create (RetryActionIdentifier, RS.Generic_Retry,
				UNNotificationActionOptions.Foreground, "Text input", "Type");

			// CustomDismissAction makes the notification center report dismissals as well as
			// action picks.
			UNNotificationCategory connectCategory = UNNotificationCategory.FromIdentifier (ConnectionNotificationCategoryIdentifier,
				new UNNotificationAction[] { connectAction }, null, UNNotificationCategoryOptions.CustomDismissAction);

			UNNotificationCategory failedConnectionCategory = UNNotificationCategory.FromIdentifier (FailedConnectionNotificationCategoryIdentifier,
				new UNNotificationAction[] { retryAction }, null, UNNotificationCategoryOptions.CustomDismissAction);

			// SetNotificationCategories replaces whatever categories were registered before, so
			// both must be passed together.
			UNUserNotificationCenter.Current.SetNotificationCategories (new NSSet<UNNotificationCategory>(connectCategory, failedConnectionCategory));
		}

		public static void HandleReceivedLocalNotification(UIApplication application, UILocalNotification notification, UIViewController viewController)
		{
			string device = "";
			// The user info must hold a CLBeaconRegion under this key; a value of another type
			// makes the cast throw.
			string identifier = ((CLBeaconRegion)notification.UserInfo.ValueForKey (AppDelegate.LOCAL_NOTIFICATION_KEY_BEACON)).GetBeaconIdentifier ();

			//if this is a new notification, display the connection popup as normal
			if (notification.ApplicationIconBadgeNumber < 2) {
				// A badge of 1 names the single beacon; a badge of 3 falls to the other branch,
				// which resets the app badge to 0 and uses the multiple-vehicles text.
				device = identifier;
			} else //you have notification.ApplicationIconBadgeNumber-1 notifications outstanding, just reset the badge 
			{
				application.ApplicationIconBadgeNumber = 0;
				device = "multiple vehicles";
			}

			string title = string.Format (RS.NotificationHelper_ShowConnectionPopup, device);

			var u = UIAlertController.Create (title, "", UIAlertControllerStyle.Alert);
			// Connect reports button 1 and Cancel button 0; AutoConnectController receives the
			// notification object before either can be tapped.
			u.AddAction (UIAlertAction.Create (RS.Generic_Connect, UIAlertActionStyle.Default, (a) => {
				AppDelegate.AutoConnectController.OnButtonClicked(1);
			}));

			u.AddAction (UIAlertAction.Create (RS.WarningDialog_Cancel, UIAlertActionStyle.Default, (a) => {
				AppDelegate.AutoConnectController.OnButtonClicked(0);
			}));

			AppDelegate.AutoConnectController.SetLocalNotificationObject (notification);

			// Bluetooth shows the alert, and iAP shows a MessageDialog with the device name
			// instead; with neither flag set nothing is shown, though the notification object has
			// already been handed over.
			if (AppDelegate.IsUsingBlueTooth)
			{
				viewController.PresentViewController (u, true, null);
			} else if (AppDelegate.IsUsingiAP)
			{
				MessageDialog m = new MessageDialog (RS.NotificationHelper_ShowBTClassicApp, viewController, null, false, device);
				m.Show (viewController);
			}

		}

		public static void DisplayBeaconNotification(CLRegion region)
		{
			UNUserNotificationCenter center = UNUserNotificationCenter.Current;

			// Request permission to display alerts and play sounds.
			center.RequestAuthorization (UNAuthorizationOptions.Alert | UNAuthorizationOptions.Sound,
				(granted, error) => {
					if(!granted) {
						return;
					}

					string regionName = region.Identifier;

					// The title uses the managed beacon's display name when it has a non-empty
					// one, and the region identifier otherwise.
					BeaconDevice bd = AppDelegate.AutoConnectController.GetManagedBeacon (region.Identifier);

					if (bd != null) {
						if (!string.IsNullOrEmpty (bd.DisplayName)) {
							regionName = bd.DisplayName;
						}
					}

					UNMutableNotificationContent content = new UNMutableNotificationContent ();
					content.Title = string.Format (RS.NotificationHelper_ShowConnectionText, regionName);

					content.CategoryIdentifier = ConnectionNotificationCategoryIdentifier;
					content.Sound = UNNotificationSound.Default;

					//deliver the notification in 5 seconds
					UNTimeIntervalNotificationTrigger trigger = UNTimeIntervalNotificationTrigger.CreateTrigger (5, false);
					// A fresh GUID per request, so each call adds a notification instead of
					// replacing one with the same identifier.
					UNNotificationRequest request = UNNotificationRequest.FromIdentifier (Guid.NewGuid().ToString(), content, trigger);

					center.AddNotificationRequest (request, (err) => {
						if(err != null)
							System.Diagnostics.Debug.WriteLine(err.LocalizedDescription);
					});
				});
		}

		public static void DisplayDisconnectNotification()
		{
			UNUserNotificationCenter center = UNUserNotificationCenter.Current;

			// Request permission to display alerts and play sounds.
			center.RequestAuthorization (UNAuthorizationOptions.Alert | UNAuthorizationOptions.Sound,
				(granted, error) => {
					if (!granted) {
						return;
					}

					UNMutableNotificationContent content = new UNMutableNotificationContent ();
					content.Title = RS.NotificationHelper_LostConnectionTitle;
					
					// Bluetooth uses the nearby text; otherwise AppDelegate.BeaconsPairedTo fills
					// the format string.
					content.Body = AppDelegate.IsUsingBlueTooth 
						? RS.NotificationHelper_LostConnectionText_Nearby 
						: string.Format(RS.NotificationHelper_LostConnectionText, AppDelegate.BeaconsPairedTo);
					
					content.CategoryIdentifier = ConnectionNotificationCategoryIdentifier;
					content.Sound = UNNotificationSound.Default;

					//deliver the notification immediately
					UNTimeIntervalNotificationTrigger trigger = UNTimeIntervalNotificationTrigger.CreateTrigger (1, false);
					// A one-second delay, since a time-interval trigger needs a positive interval.
					UNNotificationRequest request = UNNotificationRequest.FromIdentifier (Guid.NewGuid().ToString(), content, trigger);

					center.AddNotificationRequest (request, (err) => {
						if(err != null)
							System.Diagnostics.Debug.WriteLine(err.LocalizedDescription);
					});
				});
		}

		public static void DisplayConnectionFailureNotification(string failureMessage)
		{
			UNUserNotificationCenter center = UNUserNotificationCenter.Current;

			// Request permission to display alerts and play sounds.
			center.RequestAuthorization (UNAuthorizationOptions.Alert | UNAuthorizationOptions.Sound,
				(granted, error) => {
					if(!granted) {
						return;
					}

					UNMutableNotificationContent content = new UNMutableNotificationContent ();
					content.Title = RS.ConnectViewController_ConnectionError_Title;
					// A null or empty message falls back to the unknown-error text.
					if (string.IsNullOrEmpty (failureMessage)) {
						content.Body = RS.ConnectViewController_ConnectionError_UnknownError;
					} else {
						content.Body = failureMessage;
					}

					// The failed-connection category is used so that the retry action is offered.
					content.CategoryIdentifier = FailedConnectionNotificationCategoryIdentifier;
					content.Sound = UNNotificationSound.Default;

					//deliver the notification immediately
					UNTimeIntervalNotificationTrigger trigger = UNTimeIntervalNotificationTrigger.CreateTrigger (1, false);
					UNNotificationRequest request = UNNotificationRequest.FromIdentifier (Guid.NewGuid().ToString(), content, trigger);

					center.AddNotificationRequest (request, (err) => {
						if(err != null)
							System.Diagnostics.Debug.WriteLine(err.LocalizedDescription);
					});
				});
		}
	}
}

using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.WebServices;
using WelmeBex.Utilities;
using System.Linq;
using System.Collections.Generic;
using WatchConnectivity;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using static WatchConnectivity.WCSession;

using CoreLocation;

namespace WelmeBex.Mobile.Applications
{
	[Register ("AppDelegate")]
	public partial class AppDelegate : UIApplicationDelegate
	{
        UIWindow window;

		UIViewController viewController;

		UINavigationController rootNavigationController;

		internal static IDialogDisplay DialogDisplay;

		private WatchSessionDelegate watchSessionDelegate;

		private static bool IsRunningInBackground
		{
			get
			{
				return UIApplication.SharedApplication.ApplicationState != UIApplicationState.Active;
			}
		}

		static UIInterfaceOrientation currentDeviceOrientation;

		static UIInterfaceOrientation CurrentDeviceOrientation
		{
			set
			{
				currentDeviceOrientation = value;
			}
		}

        private bool wasConnected;

        private bool firstActivation = true; // Used to work around Firebase 8.1.0 becoming unstable when activation handler is called immediately at startup

		UIApplicationShortcutItem _launchedShortcutItem;

		static readonly CLLocationManager CLManager = new CLLocationManager();

		public override bool FinishedLaunching (UIApplication application, NSDictionary launchOptions)
		{
			AnalyticsHelper.Initialize();
			SetLanguage(new Preferences());

			// The adapter's address and port saved on the communications preferences screen.
			if (System.IO.File.Exists(Components.Settings.Instance.CommunicationSettingsFilePath))
			{
				Components.Settings.Instance.LoadCommunicationSettings();
				ScanTool.Instance.CommunicationSettings = Components.Settings.Instance.CommunicationSettings;
			}
			Components.VehicleReporting.VehicleReportingHelper.Initialize();

			// The cloud services that take the settings exported and the finished CSV logs.
			_ = Components.iCloudHelper.Instance;
			_ = Components.DropboxHelper.Instance;

			window = new UIWindow(UIScreen.MainScreen.Bounds);
			viewController = UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? (UIViewController)new MainViewControlleriPad() : new MainViewControlleriPhone();
			rootNavigationController = new UINavigationController(viewController);
			NavigationHelper.Instance.Initialize(rootNavigationController, viewController);
			window.RootViewController = rootNavigationController;
			window.MakeKeyAndVisible();

			UIApplication.Notifications.ObserveWillTerminate(HandleApplicationWillTerminate);
			UIApplication.Notifications.ObserveDidEnterBackground(HandleApplicationEnteredBackground);
			UIApplication.Notifications.ObserveWillEnterForeground(HandleApplicationWillEnterForeground);
			Global.Connection.FirmwareUpdateProgress += Connection_FirmwareUpdateProgress;
			Global.Connection.AfterConnecting += HandleAfterConnecting;
			ScanTool.Instance.ConnectionChanged += HandleConnectionChanged;
			AppWide.Initialize();
			suscribeToInAppPurchaseEvents();
			addForceTouchQuickActionShortcuts(application);
			NotificationHelper.RegisterNotificationTypes();

			// The watch's requests reach the session delegate.
			watchSessionDelegate = new WatchSessionDelegate();
			WatchSessionManager.Instance.StartSession(watchSessionDelegate);

			return true;
		}

		public override void OnActivated (UIApplication application)
		{
            UIHelper.IsInForeground = true;

            // Skip the activation actions the first time. On the first call we detected instability within Firebase when iOS 11.4.1 was initially launched.
            // Apparently the Firebase Analytics library wasn't completely initialized when the first activation handler was called.
            if (!this.firstActivation)
            {
                Global.LogHandler.Log(LogLevels.INFORMATION, "Applicaiton OnActivation($application) called");
                Global.LogHandler.Log(LogLevels.INFORMATION, "Full screen size: " + UIScreen.MainScreen.Bounds.ToString());
                Global.LogHandler.Log(LogLevels.INFORMATION, "View Size: " + this.viewController.View.Bounds.ToString());

                AppDelegate.CurrentDeviceOrientation = UIApplication.SharedApplication.StatusBarOrientation;

                if (DialogDisplay != null)
                    DialogDisplay.PlayVideo();

                Global.LogHandler.Log(LogLevels.INFORMATION, "OnActivated Method called!");

                DownloadDatabase.InitializeDatabaseFromDownloadedTempAsync();
            }

            this.firstActivation = false;
		}

		#region In-App purchase events
		private void suscribeToInAppPurchaseEvents()
		{
			InAppPurchaseManager.ReceiptVerified += HandleReceiptVerified;

			InAppPurchaseManager.WaitingOnContentDownload += HandleWaitingOnContentDownload;

			InAppPurchaseManager.RestorePreviousPurchasesCalledOnCellular += HandleRestorePreviousPurchasesCalledOnCellular;
		}
		#endregion

		#region Local notifications

        public override void ReceivedLocalNotification(UIApplication application, UILocalNotification notification)
        {
            Global.LogHandler.Log(LogLevels.INFORMATION, "Application received notification: {0}", notification.AlertBody);

            // A vehicle-nearby notification (it carries its beacon region) asks whether to connect.
            if (notification.UserInfo != null && notification.UserInfo.ValueForKey(AppDelegate.LOCAL_NOTIFICATION_KEY_BEACON) != null)
                NotificationHelper.HandleReceivedLocalNotification(application, notification, this.viewController);
        }

		public override void HandleAction (UIApplication application, string actionIdentifier, UILocalNotification localNotification, Action completionHandler)
		{
            #if DEBUG
            Global.LogHandler.Log(LogLevels.INFORMATION, "Receiving {0} in HandleAction", actionIdentifier);
            #endif

            new LanromexBatteryNotificationManager().HandleAction (actionIdentifier, localNotification, completionHandler);
		}

		public override void HandleAction (UIApplication application, string actionIdentifier, UILocalNotification localNotification, NSDictionary responseInfo, Action completionHandler)
		{
            #if DEBUG
            Global.LogHandler.Log(LogLevels.INFORMATION, "Receiving {0} in HandleAction", actionIdentifier);
            #endif

			new LanromexBatteryNotificationManager().HandleAction (actionIdentifier, localNotification, completionHandler, responseInfo);
		}
		#endregion
        
		#region Force Touch
		public override void PerformActionForShortcutItem(UIApplication application, UIApplicationShortcutItem shortcutItem, UIOperationHandler completionHandler)
		{
			int connectionState = (int)ConnectionStates.DISCONNECTED;
			int profileState = (int)ProfileStates.DISCONNECTED;

			if (Global.Connection != null)
			{
				connectionState = (int)Global.Connection.State;

				if (Global.Connection.ConnectionProfile != null)
				{
					profileState = (int)Global.Connection.ConnectionProfile.State;
				}
			}

			LaunchedShortcutItem = shortcutItem;

			if(connectionState == (int)ConnectionStates.DISCONNECTED && profileState == (int)ProfileStates.DISCONNECTED)
			{
				if(this._launchedShortcutItem.Type.Equals(ForceTouchShortcutIdentifier.Connect))
				{
					string storedPreferredEcuAddress = Preferences.SharedInstance.GetValueOrDefault("@preferredEcuAddress", String.Empty);

					bool finalPreferredEcuAddress = !String.IsNullOrWhiteSpace (storedPreferredEcuAddress);

					Preferences.SharedInstance.Set("@preferredEcuAddress", String.Empty, finalPreferredEcuAddress);

					int finalFullReserveKickoffThreshold = Preferences.SharedInstance.GetValueOrDefault("@fullReserveKickoffThreshold", 0);

					Preferences.SharedInstance.Set("@fullReserveKickoffThreshold", 0, finalFullReserveKickoffThreshold);
					Preferences.SharedInstance.Set("@useReserveCapacityKickoff", true, true);
					Preferences.SharedInstance.Set("@use1000SampleReservePackDerate", true, true);

					if(Global.Connection != null)
					{
						Global.Connection.Disconnect();
					}
					
					CLLocationManager locationManager = new CLLocationManager();
					locationManager.RequestWhenInUseAuthorization();

					AppDelegate.PerformFinalLoadingActions ();
				}
				else if (_launchedShortcutItem.Type.Equals(ForceTouchShortcutIdentifier.Disconnect) && Global.Connection != null)
				{
					Global.Connection.Disconnect();
				}
			}
		}

		UIApplicationShortcutItem LaunchedShortcutItem
		{
			set
			{
				_launchedShortcutItem = value;
			}
		}

		/// <summary>
		/// Adds quick actions to the 3d touch menu
		/// </summary>
		/// <param name="application">Application.</param>
		private void addForceTouchQuickActionShortcuts(UIApplication application)
		{
			int connectionState = (int)ConnectionStates.DISCONNECTED;
			int profileState = (int)ProfileStates.DISCONNECTED;

			if (Global.Connection != null)
			{
				connectionState = (int)Global.Connection.State;

				if (Global.Connection.ConnectionProfile != null)
				{
					profileState = (int)Global.Connection.ConnectionProfile.State;
				}
			} 



			if(connectionState == (int)ConnectionStates.DISCONNECTED && profileState == (int)ProfileStates.DISCONNECTED)
			{
				var hasShorCuts = this._launchedShortcutItem != null;
				var connectShortcut = new UIApplicationShortcutItem(ForceTouchShortcutIdentifier.Connect, "Connect");
				var settingsShortcut = new UIApplicationShortcutItem(ForceTouchShortcutIdentifier.Disconnect, "Disconnect");
				var shortcuts = new UIApplicationShortcutItem[]{connectShortcut, settingsShortcut};
				application.ShortcutItems = hasShorCuts ? new UIApplicationShortcutItem[]{this._launchedShortcutItem} : shortcuts;
			}
		}

		//These values are just arbitrary
		static class ForceTouchShortcutIdentifier
		{
			public static readonly string Connect = "com.miroro.LanromexBattery.Connect";
			public static readonly string Disconnect = "com.miroro.LanromexBattery.Disconnect";
		}
		#endregion

		#region Background and Foreground handling
		void Connection_FirmwareUpdateProgress (object sender, EventArgs e)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Adapter firmware update in progress");
		}

		void HandleApplicationWillTerminate (object sender, NSNotificationEventArgs e)
		{
			if (Global.Connection != null)
			{
				Global.Connection.FirmwareUpdateProgress -= Connection_FirmwareUpdateProgress;
			}
		}

		void HandleApplicationEnteredBackground(object sender, NSNotificationEventArgs e)
		{
			UIHelper.IsInForeground = false;

			Global.BackgroundTaskManager.BeginBackgroundTask();

			if (Global.Connection != null)
			{
				Global.Connection.FirmwareUpdateProgress -= Connection_FirmwareUpdateProgress;

				var connection = Global.Connection;

				var ecuConnection = connection as OBDIIECUConnection;

				if (ecuConnection != null)
				{
                    // iOS doesn't allow us to stay connected while in the background. If we don't consistently have an Enhanced Diagnostic we will get disconnected,
                    // so don't turn on background diagnostics. Also, disconnect an OBD-II/ECU connection when in the background (see runBackgroundWifiTask() below).
                    ecuConnection.BackgroundModeEnabled = false;

                    if (connection is WifiOBDConnection)
                        this.runBackgroundWifiTask();	//Implicitly will disconnect an OBD-II/ECU connection if in the background.
				}
			}
		}

        /// <summary>
        /// Used to disconnect from a Wi-Fi connected OBD-II Device when in the background.
        /// This will allow us to save battery on the iOS device and conform to iOS 10+ hardware connectivity guidelines
        /// (See Network Usage: https://developer.apple.com/ios/human-interface-guidelines/technology/).
        /// </summary>
		void runBackgroundWifiTask()
		{
            nint taskID = UIApplication.SharedApplication.BeginBackgroundTask(() =>
            {
                Global.LogHandler.Log(LogLevels.INFORMATION, "UIApplication.SharedApplication.BeginBackgroundTask - expiration handler called");

                this.disconnectIfConnectingOrConnectedAndInBackground();
            });

            Task.Factory.StartNew(() =>
            {
                try
                {
                	//Delay until we are definitely in the background
                	System.Threading.Thread.Sleep(5000);

                    this.disconnectIfConnectingOrConnectedAndInBackground();
                }
                catch(Exception ex)
                {
                    Global.LogHandler.Log(LogLevels.WARNING, "Exception caught trying to disconnect in the background:\n{0}", ex.Message);
                }
                finally
                {
                    UIApplication.SharedApplication.EndBackgroundTask(taskID);
                }
            });
		}

        private void disconnectIfConnectingOrConnectedAndInBackground()
        {
            if (AppDelegate.IsRunningInBackground)
            {
                if ((Global.Connection.State == ConnectionStates.CONNECTED && Global.Connection.ConnectionProfile.State == ProfileStates.CONNECTED) ||
                    (Global.Connection.State == ConnectionStates.CONNECTING && Global.Connection.ConnectionProfile.State == ProfileStates.CONNECTING))
                {
                    Preferences.SharedInstance.Set<bool>(Constants.PREFERENCE_SYNC_WAS_CONNECTING, true, true);

                    Global.Connection.Disconnect();
                }
            }
        }

		void HandleApplicationWillEnterForeground(object sender, NSNotificationEventArgs e)
		{
			Global.BackgroundTaskManager.EndBackgroundTask();

			if (Global.Connection != null)
			{
				Global.Connection.FirmwareUpdateProgress += Connection_FirmwareUpdateProgress;

				var connection = Global.Connection;

				var ecuConnection = connection as OBDIIECUConnection;

				if (ecuConnection != null)
				{
					ecuConnection.BackgroundModeEnabled = false;
				}

                // If not connected, restart the connection gracefully so we don't pop up the initialization error dialog if we aren't connected to a vehicle.
                if ((Global.Connection.State != ConnectionStates.CONNECTED || Global.Connection.ConnectionProfile.State != ProfileStates.CONNECTED)
                    && Preferences.SharedInstance.GetValueOrDefault(Constants.PREFERENCE_SYNC_WAS_CONNECTING, false))
                {
                    AppDelegate.PerformFinalLoadingActions();
                }
			}

			if (CLLocationManager.LocationServicesEnabled &&
				CLLocationManager.Status == CLAuthorizationStatus.AuthorizedWhenInUse)
			{
				this.startGpsServiceIfShouldUpdateLocation();
			}
            else
            {
                VehicleLocationManager.ShouldUpdateLocation = false;
                VehicleLocationManager.HandleAuthorizationChanged(AppDelegate.CLManager, CLAuthorizationStatus.NotDetermined);
            }

            LocationStatusMessageFactory messageFactory = new LocationStatusMessageFactory();

            StatusMessage message = messageFactory.FromCurrentLocationState();

            Global.StatusDisplay.Push((int)StatusSubscriber.LocationManagement, message);
		}

		void startGpsServiceIfShouldUpdateLocation()
		{
			if (VehicleLocationManager.ShouldUpdateLocation && LocationServicesHelper.IsCurrentLocationRequestAvailableAndAuthorized())
			{
				VehicleLocationManager.ShouldUpdateLocation = true;
                VehicleLocationManager.HandleAuthorizationChanged(AppDelegate.CLManager, CLAuthorizationStatus.AuthorizedAlways);
            }
            else
            {
                VehicleLocationManager.ShouldUpdateLocation = false;
                VehicleLocationManager.HandleAuthorizationChanged(AppDelegate.CLManager, CLAuthorizationStatus.NotDetermined);
            }
		}
		#endregion
		
		#region Event handlers

        /// <summary>
        /// Handles an established OBD-II/ECU connection. When the CAN address is known,
        /// the active vehicle's supported OEMs are updated with the matching ECU.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
		void HandleAfterConnecting (object sender, ConnectionStateEventArgs e)
		{
			var connection = sender as OBDIIECUConnection;

			if (connection != null && connection.ConnectionProfile != null && connection.ConnectionProfile.CanAddress != null)
			{
                EcuId currentECU = EcuId.FromHeader(connection.ConnectionProfile.CanAddress);

                VehicleManagement.Instance.ActiveVehicle.SupportedOemsChangedUpdate(Constants.PREFERENCE_VEHICLE_CAN_ADDRESS, currentECU);
			}
		}

		/// <summary>
		/// Handles the connection changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandleConnectionChanged(object sender, ConnectionStateEventArgs e)
		{
			raiseConnectionStateChanged(sender, e);
			if (Global.Connection != null)
			{
				switch (Global.Connection.State)
				{
					case ConnectionStates.DISCONNECTED:
						// A connection that was made and has ended: the user is told, to connect again.
						if (this.wasConnected)
							NotificationHelper.DisplayDisconnectNotification();
						this.wasConnected = false;
						break;
					case ConnectionStates.CONNECTED:
						this.wasConnected = true;
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Handles the receipt verified.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void HandleReceiptVerified (object sender, EventArgs e)
		{
		}

		void HandleWaitingOnContentDownload (object sender, InAppPurchaseWaitingOnContentEventArgs e)
		{
		}

		void HandleRestorePreviousPurchasesCalledOnCellular(object sender, EventArgs e)
		{
		}

		#endregion

		#region Language
		static void SetLanguage(Preferences preferences)
		{
			//Load language
			CultureInfo cultureInfo = preferences.LocaleCultureInfo;

			LanguageChooser.SetInitialLanguage(cultureInfo);
		}
		#endregion

		#region Final Loading
		public static void PerformFinalLoadingActions()
		{
			Preferences.SharedInstance.Set(Constants.PREFERENCE_SYNC_WAS_CONNECTING, false, false);

			ScanToolOperations.Instance.ConnectToSavedScanTool();
		}
		#endregion

        #region Watch Support

        private class WatchSessionDelegate : WCSessionDelegate
        {
            public override void DidReceiveMessage(WCSession session, NSDictionary<NSString, NSObject> message, WCSessionReplyHandler replyHandler)
            {
                WatchRequestCode command;
                if (!Enum.TryParse(message[WatchKitRequest.RequestCommandKey].ToString(), out command))
                {
                    Global.LogHandler.Log(LogLevels.WARNING, "watchOS sent invalid request {0}", message[WatchKitRequest.RequestCommandKey].ToString());

                    return;
                }

                Task responseTask = null;
                Dictionary<string, object> response = new Dictionary<string, object>();

                var notificationManager = new LanromexBatteryNotificationManager();
                switch (command)
                {
                    case WatchRequestCode.BeginMonitoring:
                        // Start the monitoring or make sure it's still going
                        responseTask = Task.Factory.StartNew(() => BLEPeripheralVPW1Monitor.SharedInstance.Start());

                        #if BASIC_MONITORING
                        notificationManager.RegisterNotification<BLEPeripheralVPW1Monitor>();
                        #endif

                        break;

                    case WatchRequestCode.Update:
                        if (BLEPeripheralVPW1Monitor.SharedInstance.DailyInfo.Results != null)
                        {
                            var dailyResults = ((NSDictionary)BLEPeripheralVPW1Monitor.SharedInstance.DailyInfo.Results).ToDictionary(
                                r => new NSString(((NSString)r.Key).ToString()),
                                r =>
                                {
                                    if (r.Value.GetType() == typeof(NSString))
                                        return (NSObject)r.Value;
                                    else if (r.Value.GetType() == typeof(NSNumber))
                                        return (NSNumber)r.Value;
                                    else
                                        return new NSString("Unsupported");
                                });
                            response[WatchKitRequest.UpdateKey] = NSDictionary<NSString, NSObject>.FromObjectsAndKeys(dailyResults.Values.ToArray(), dailyResults.Keys.ToArray(), dailyResults.Count);
                        }
                        responseTask = Task.FromResult(true);
                        break;

                    case WatchRequestCode.SubscribeNotifications:
                        notificationManager.RequestNotificationPermissions();
                        break;

                    case WatchRequestCode.UnsubscribeNotifications:
                        notificationManager.ClearAllExtensionFirstNotifications();
                        break;

                    case WatchRequestCode.GetLastParkedInformation:
                    case WatchRequestCode.GetLastTripStats:
                    case WatchRequestCode.SendMessage:
                        // The watch's screens: answered from what the phone has recorded or reads from the vehicle.
                        responseTask = Task.Factory.StartNew(() =>
                        {
                            foreach (KeyValuePair<NSObject, NSObject> entry in WatchKitRequestsManager.Answer(command, message))
                                response[entry.Key.ToString()] = entry.Value;
                        });
                        break;
                }

                if (responseTask == null)
                    replyHandler(new NSDictionary<NSString, NSObject>());
                else
                    responseTask.GetAwaiter().OnCompleted(() =>
                    {
                        replyHandler(response.ToNSDictionary((KeyValuePair<string, object> pair) =>
                        {
                            var key = pair.Key;
                            if (pair.Key == WatchKitRequest.UpdateKey)
                                key = NSDictionaryExtension.UpdateKey;
                            return new NSString(key);
                        },
                        (KeyValuePair<string, object> pair) => {
                            return (NSObject)pair.Value;
                        }));
                    });
            }
        }

        #endregion
    }
}

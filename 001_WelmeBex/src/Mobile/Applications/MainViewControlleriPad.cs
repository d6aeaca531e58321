/*
 * Runs the iPad's split screen, with the menu in a status navigation controller on the left and
 * the chosen screen on the right. ViewDidLoad loads the settings, builds both panes and subscribes
 * to the scan tool's vehicle and ECU events and to the landscape-menu setting. It also warns when
 * there is no internet connection and, unless the link reports USB, checks Bluetooth. The vehicle
 * handlers post their dialogs and per-PID updates to the main thread, and choosing a menu item
 * swaps the detail pane. Settings.Instance is the shared state all of these read and change.
 */
using System;

using Foundation;
using UIKit;

using CoreGraphics;

using MonoTouch.Dialog;

using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.VehicleManagement;

using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public sealed partial class MainViewControlleriPad : UISplitViewController
    {
        #region Variables
        /// <summary>
        /// Kept so that the detail-pane swap can put the same menu back as the first controller.
        /// </summary>
        private MasterViewController masterViewController;
		#endregion

		#region Public methods
        public MainViewControlleriPad()
        {

        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            //solves ipad 12.9 issue
            View.BackgroundColor = UIColor.White;

            // Settings are loaded before anything below reads them, such as the scan tool's retry
            // count and events.
            Settings.Instance.Load();

            masterViewController = new MasterViewController();
            // Subscribed before the panes are set, so any screen chosen from the menu replaces the
            // detail pane.
            masterViewController.Dialog.ActiveControllerChanged += HandleActiveControllerChanged;

            var detailsViewController = new DetailsViewController();

            detailsViewController.IPadViewController = this;

            #region Orientation and what shows when
            Settings.Instance.General.HideMasterViewInLandscapeModeChanged += General_HideMasterViewInLandscapeModeChanged;
            #endregion

            #region Size setup
            // Starts with the menu hidden. A later size change sets the mode from the landscape
            // setting.
            PreferredDisplayMode = UISplitViewControllerDisplayMode.PrimaryHidden;

            // Until a menu item is chosen, the detail pane is the details screen wrapped in its
            // own navigation controller.
            ViewControllers = new UIViewController[] {
				masterViewController,
				new UINavigationController(detailsViewController)
			};
            #endregion

            #region Connection message and reset retry count
            // The retry count starts again from zero each time this screen loads.
            Settings.Instance.ScanTool.RetryCount = 0;

            // Queued on the main thread rather than run now, so the connectivity check and its
            // alert run only after ViewDidLoad returns.
            BeginInvokeOnMainThread(()=>{
                if (!ConnectivityInfo.HasConnection)
                {
                    using (var alert = UIAlertController.Create("No Internet Connection",
                                                            "While you can continue to use features of the app without an internet connection, you must have Wi-Fi or a cellular connection in order to get help from the Help tab, sample reports on the PIDs tab, and other information from the web.",
                                                            UIAlertControllerStyle.Alert))
                    {
                        alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));
                        PresentViewController(alert, true, null);
                    }

                }
            });
            #endregion

            // HandleNewVehicleConnected and HandleNeedVehicleSelection post their work to the main
            // thread. HandleSelectECU changes the settings directly.
            Settings.Instance.ScanTool.NewVehicleConnected += HandleNewVehicleConnected;
            Settings.Instance.ScanTool.NeedVehicleSelection += HandleNeedVehicleSelection;
            Settings.Instance.ScanTool.SelectECU += HandleSelectECU;

            #region USBcheck for Bluetooth
            // The Bluetooth availability check runs only when the connection manager does not report USB.
            if (!Settings.Instance.ScanTool.BTConnectionManager.IsUsb) Settings.Instance.ScanTool.BTConnectionManager.CheckIfBluetoothIsAvailable();
            #endregion
        }
        public override void ViewWillTransitionToSize(CoreGraphics.CGSize toSize, UIKit.IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);

            // This mode is replaced straight away by the call below, so the final mode always
            // follows HideMasterViewInLandscapeMode.
            PreferredDisplayMode = UISplitViewControllerDisplayMode.Automatic;

            setupContentsButtonAndSplitViewBasedOnDeviceOrientation();
        }

        #endregion
        #region Private methods

        private void setupContentsButtonAndSplitViewBasedOnDeviceOrientation()
        {
            // True keeps the menu hidden. False lets the split view show or hide it by size and
            // orientation.
            PreferredDisplayMode = Settings.Instance.General.HideMasterViewInLandscapeMode
                ? UISplitViewControllerDisplayMode.PrimaryHidden
                : UISplitViewControllerDisplayMode.Automatic;
        }

        private void HandleNewVehicleConnected(object sender, VehicleEventArgs e)
        {
            // The dialogs are queued on the main thread first, so they run ahead of the PID
            // updates queued below.
            showNewVehicleDialogs(e.VehicleWithEnhancedSupportFlag, e.ShowPriorVehicleConfirmation);

            BeginInvokeOnMainThread(()=>{
                // Every standard PID, each PID of every ECU of the vehicle and each PID of every
                // enhanced module refresh their sending settings. This happens before the module
                // selector and the scan tool operations react to the new vehicle.
                foreach (var pid in LoggableItem.AllPIDs)
                    pid.UpdatePidSendingSettings();
                foreach (var ecu in e.VehicleWithEnhancedSupportFlag.Vehicle.ECUs)
                    foreach (var pid in ecu.ECU.PIDs)
                        pid.UpdatePidSendingSettings();

                foreach (var module in e.VehicleWithEnhancedSupportFlag.EnhancedPIDModules)
                    foreach (var pid in module.AllPIDs)
                        pid.UpdatePidSendingSettings();

                EnhancedModuleSelector.UpdateCachedSettingsBasedOnNewVehicleSelection(this);

                ScanToolOperations.Instance.HandleNewVehicleSelection();

                // Replays the last received response frames through the response handler with a
                // null sender, so they are handled again after the new vehicle's settings are in
                // place. A null frame array makes the test false, the same as an empty one.
                if (OBDInfoCache.MostRecentlyReceivedResponseFrames?.Length > 0)
                    Settings.Instance.ScanTool.HandleResponse(null, OBDInfoCache.MostRecentlyReceivedResponseFrames);
            });
        }

        private void HandleNeedVehicleSelection(object sender, NeedVehicleSelectionEventArgs e)
        {
            BeginInvokeOnMainThread(() => {
                // Only a vehicle whose Dpid module address differs from the standard Dpid address
                // gets this step. The cached PIDs' enhanced send settings are updated first, then
                // the popup asks about enhanced modules.
                if (e.VehicleWithEnhancedSupportFlag.Dpid.PhysicalModuleAddress != OBD2DeviceModules.DpidModuleAddress) {
                    Settings.Instance.ScanTool.CachedPids.UpdateSendSettingsForEnhanced();
                    EnhancedModuleSelector.ShowPopupAsk(this);
                }
            });
        }

        private void showNewVehicleDialogs(VehicleWithEnhancedSupportFlag vehicleWithEnhancedSupportFlag, bool showConfirmationText)
        {
            BeginInvokeOnMainThread(()=>{
            // The description starts on a new line with year, make and base model, then the
            // engine, a blank line and the VIN.
            var vehicleDescription = String.Concat(Environment.NewLine, vehicleWithEnhancedSupportFlag.Vehicle.Year, " ", vehicleWithEnhancedSupportFlag.Vehicle.Make, " ", vehicleWithEnhancedSupportFlag.Vehicle.BaseModel, Environment.NewLine,
                                                   "Engine: ", vehicleWithEnhancedSupportFlag.Vehicle.Engine, Environment.NewLine, Environment.NewLine,
                                                   "VIN: ", vehicleWithEnhancedSupportFlag.Vehicle.VIN);

            // Starts from the user's auto-detect preference, which the checks below may override.
            var prefs = Settings.Instance.General.AutoDetect;

            var ecu = vehicleWithEnhancedSupportFlag.Vehicle.PrimaryECU;

            // If either the primary ECU or the original PCM has a non-empty Enhanced list, the
            // preference is forced to Never. A null Enhanced list makes the ?.Count test false.
            if (ecu != null && (ecu.PIDsToUseForReporting as ReportingPersistence).Enhanced?.Count > 0) {
                prefs = AutoDetectPreferences.Never;
            }

            ecu = vehicleWithEnhancedSupportFlag.Vehicle.OriginalPcm;
            
            if (ecu != null && (ecu.PIDsToUseForReporting as ReportingPersistence).Enhanced?.Count > 0) {
                prefs = AutoDetectPreferences.Never;
            }

            // Never shows the vehicle only when confirmation is asked for. Always shows the
            // protocol message whatever the flag says. Any other preference shows nothing.
            switch (prefs)
            {
                case AutoDetectPreferences.Never:
                    if (showConfirmationText)
                    {
                        using (var alert = UIAlertController.Create("Scan Tool Connection", string.Concat(vehicleDescription, Environment.NewLine, Environment.NewLine, "View the Contents menu to switch vehicles."), UIAlertControllerStyle.Alert))
                        {
                            alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));
                            PresentViewController(alert, true, null);
                        }

                    }
                    break;

                case AutoDetectPreferences.Always:
                    using (var alert = UIAlertController.Create("Scan Tool Connection", "Your scan tool will try to connect to the ECU using one of the standard OBD-II protocols (SAE J1900, ISO 9141-2, or ISO 14230-4).", UIAlertControllerStyle.Alert))
                    {
                        alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));
                        PresentViewController(alert, true, null);
                    }
                    break;
            }
            });
        }

        private void HandleSelectECU(object sender, SelectedECUEventArgs e) {
            // With a single ECU the first index is chosen at once. Otherwise ShouldPickECU is set
            // so the user is asked to pick one.
            if (e.IsOnlyECUForVehicle) {
                Settings.Instance.Vehicle.SelectedPcmIndex = 0;
            } else {
                //open settings menu for ECU
                Settings.Instance.ScanTool.ShouldPickECU = true;
            }
        }
        #endregion
        #region UI event handlers
    	private void General_HideMasterViewInLandscapeModeChanged(object sender, EventArgs e) {
			setupContentsButtonAndSplitViewBasedOnDeviceOrientation();
		}
		/// <summary>
		/// The screen chosen from the menu takes the detail pane.
		/// </summary>
		private void HandleActiveControllerChanged(object sender, EventArgs e) {
			// The chosen controller goes in as the detail pane as it is, taking the place of the
			// navigation controller set in ViewDidLoad.
			ViewControllers = new UIViewController[] { masterViewController, masterViewController.Dialog.ActiveController };
		}
		private void HandleIgnoredEvent(object sender, EventArgs e){
			
		}
        #endregion

        /// <summary>
        /// The menu pane: a status navigation controller whose only pushed screen is the menu
        /// dialog.
        /// </summary>
        private class MasterViewController : StatusUINavigationController
        {
            #region Public variables
            public MasterDialogViewController Dialog { get; private set; }
            #endregion

            #region Public methods
            public MasterViewController()
            {
                // The menu's root holds the main section, the miscellaneous section and a
                // blank-titled spacer.
                Dialog = new MasterDialogViewController(
                    new RootElement("   OBD Fusion") {
                        MasterMainSection.MakeMasterMainSection(),
                        MasterMiscellaneousSection.MakeMasterMiscellaneousSection(),
                        new Section(" "),
                    }
                );
                // Styles the dialog's table separators here; the next line styles this
                // controller's navigation bar.
                TableViewUtilities.Appearance.StyleDialogForiPad(Dialog);
                TableViewUtilities.Appearance.StyleDialogForiPad(this);
                Dialog.EnableSearch = false;
                Dialog.WantsFullScreenLayout = true;
                PushViewController(Dialog, false);
            }

            public override void ViewDidLoad()
            {
                // Lets the menu table bounce even when all its rows fit on screen.
                Dialog.TableView.AlwaysBounceVertical = true;

                base.ViewDidLoad();
            }

            public override void ViewWillAppear(bool animated)
            {
                // Subscribed here and removed in ViewWillDisappear, so status changes reach the
                // menu only while it is showing. The current status is applied at once instead of
                // waiting for the next change.
                Settings.Instance.ScanTool.ConnectionDetailsChanged += HandleConnectionStatusDetailsChanged;
                setConnectionState(Settings.Instance.ScanTool.ConnectionDetails.ConnectionStatus);

                // Handle cancelation of any OBD2 requests that are still in progress. (Can happen
                // if slow responses only come back after the Help screens pops.)
                Settings.Instance.ScanTool.Cancel();
                // Any OBD2 requests left pending are cancelled before the dialog handles its own
                // appearance.
                Dialog.HandleWillAppear(animated);

                base.ViewWillAppear(animated);
            }
            public override void ViewDidAppear(bool animated)
            {
                Dialog.TableView.FlashScrollIndicators();
                base.ViewDidAppear(animated);
            }
            public override void ViewWillDisappear(bool animated)
            {
                Settings.Instance.ScanTool.ConnectionDetailsChanged -= HandleConnectionStatusDetailsChanged;
                base.ViewWillDisappear(animated);
            }
            #endregion

            #region Private methods
            private void setConnectionState(ConnectionStatus connectionStatus)
            {
                // The status items are always shown; the menu's connect button follows the status.
                ShowStatusItems();
                Dialog.SetConnectionState(connectionStatus);
            }
            #endregion
            #region UI event handlers
            private void HandleConnectionStatusDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
            {
                // The update is posted to the main thread, where UIKit views must be changed.
                BeginInvokeOnMainThread(() => setConnectionState(e.Status));
            }
            #endregion
        }
    }
}

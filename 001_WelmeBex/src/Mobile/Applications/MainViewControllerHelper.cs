/*
 * Static helpers that show the dialogs that follow a vehicle connection and the in-app purchase
 * prompts for extra adapter features. ShowNewVehicleConnectedDialogs chooses a MAF or IMAP flow
 * from the default vehicle's protocol. Each flow shows a confirmation window and hands it an
 * action. That action either loads purchase items for a fixed feature list and offers a Purchase
 * button, or shows a vehicle information alert with demo-mode choices. Purchase prompts are built
 * inside the PreparePurchaseItems callback of a freshly populated ObfusInAppPurchaseManager while
 * a progress HUD is up. ShowPurchaseExtrasProductDetailsPage follows the same pattern, and
 * ShowNeedVehicleSelectionDialogs offers candidate vehicles in an action sheet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BigTed;
using CoreGraphics;
using Foundation;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Calculations;
using WelmeBex.Utilities.CalculationsEngine;
using WelmeBex.Utilities.InApp;
using WelmeBex.Utilities.VehicleManagement;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public static partial class MainViewControllerHelper
	{
		/// <summary>
		/// Evaluated on each access rather than cached, so the current settings value decides each
		/// purchase page.
		/// </summary>
		internal static bool NoConnectionSettings => WelmeBexUIUtilities.GlobalSettings.GlobalApplicationSettings.GetBooleanSettingsValue(
			WelmeBex.Utilities.CalculationsEngine.ApplicationSettings.OBDConnection.VehicleConnectionSettings,
			WelmeBex.Utilities.CalculationsEngine.ApplicationSettings.CommunicationSettings.NoConnectionSettings,
			false);

		/// <summary>
		/// Nothing is shown when there is no main adapter. The flow is picked from
		/// VehicleManager.DefaultVehicle's protocol, not from the vehicle argument, which is only
		/// passed on. Any protocol other than MAFProtocol and IMAPProtocolM throws
		/// InvalidOperationException.
		/// </summary>
		public static void ShowNewVehicleConnectedDialogs(UINavigationController navigationController, Vehicle vehicle, bool enhancedDiagnosticsAvailable, bool showConfirmationText, Action purchaseButtonClicked)
		{
			//Just in case we have not found a vehicle (-ie, we have a new adapter or something straight out of the box)
			if (OBDLinkAdapter.MainAdapter != null) {
				Vehicle defaultVehicle = VehicleManager.DefaultVehicle;
				switch (defaultVehicle.VehicleConnectionProtocolType) {
					case VehicleConnectionProtocolType.MAFProtocol:
						ShowMAFNewVehicleDialog(navigationController, vehicle, enhancedDiagnosticsAvailable, showConfirmationText, purchaseButtonClicked);
						break;
					case VehicleConnectionProtocolType.IMAPProtocolM:
						ShowIMAPNewVehicleMDialog(navigationController, vehicle, enhancedDiagnosticsAvailable, showConfirmationText, purchaseButtonClicked);
						break;
					default:
						throw new InvalidOperationException("No other Apple supported adapters available!");
				}
			}
		}

		private static void ShowMAFNewVehicleDialog(UINavigationController navigationController, Vehicle vehicle, bool enhancedDiagnosticsAvailable, bool showConfirmationText, Action purchaseButtonClicked)
		{
			// Features whose purchase items this flow offers.
			List<OBDLinkAdapterFeatures> requiredAddDataFeatures = new List<OBDLinkAdapterFeatures> {
				OBDLinkAdapterFeatures.ExtendedTesting,
				OBDLinkAdapterFeatures.GMSWCAN,
			};

			if (enhancedDiagnosticsAvailable) {
				// The note needs all of these: not a demo vehicle, GMSWCAN enabled on the adapter,
				// confirmation text requested, and the primary ECU's transmit and receive hex
				// addresses equal to the standard OBD headers by ordinal string comparison. It is
				// computed here and captured by the action below.
				bool showGMLANDashboardSelectionText = !vehicle.IsDemoVehicle && OBDLinkAdapter.MainAdapter.FeatureEnabled(OBDLinkAdapterFeatures.GMSWCAN) && showConfirmationText == true && string.Equals(vehicle.PrimaryECUHeaderInfo.HexTransmitAddress, SAEParameters.OBDTransmitHeader) && string.Equals(vehicle.PrimaryECUHeaderInfo.HexReceiveAddress, SAEParameters.OBDReceiveHeader);

				// Handed to ShowConfirmationWindow, which decides when it runs. It shows a HUD,
				// populates a new purchase manager with the feature list and the adapter serial
				// without firmware version, and builds the prompt in the PreparePurchaseItems
				// callback.
				Action shownAction = delegate
				{
					BTProgressHUD.Show("Processing Purchase Response...");
					ObfusInAppPurchaseManager defaultObfusInAppPurchaseManager = new ObfusInAppPurchaseManager();

					defaultObfusInAppPurchaseManager.PopulateUsingStandardPurchaseItems(requiredAddDataFeatures, OBDLinkAdapter.AdapterSerialNumberWithoutFirmwareVersion);

					//Prepare the purchase items for display
					defaultObfusInAppPurchaseManager.PreparePurchaseItems((stringBuilder) => {
						//If no items are available then, for now, we will return and not do anything. The assumption here is that the user already has the additional features they need
						if (stringBuilder != null) {
							// An empty text means nothing is left to buy, so the HUD is dismissed
							// and no prompt is shown. A null builder also dismisses
							// the HUD.
							if (stringBuilder.Length == 0) {
								BTProgressHUD.Dismiss();
								return;
							}

							//Build some text and pop an alert so that the user is aware of the situation, then they can go for the purchase
							if (showGMLANDashboardSelectionText) {
								// Besides adding the note, this adds the GMLAN dashboard to the
								// vehicle's required dashboards each time the path runs.
								vehicle.RequiredDashboardInformation.Add(DashboardIdentifier.GMLAN69Enhanced);
								stringBuilder.AppendLine("NOTE: It is suggested the GMLAN High Speed 2/3 dashboard also be selected, as it makes use of the enhanced functionality in the GMLAN High Speed 2/3 vehicles. Only one fuel can be \"copied\" at any given time. Linked dashboards are unlimited.");
							}

							// The alert copies its frame from the purchase manager's
							// PurchasePrompt.
							UIAlertView promptUpApp = new UIAlertView
							{
								Title = "Enhanced Mode Support",
								Message = stringBuilder.ToString(),
								LayoutMargins = new UIEdgeInsets(2, 2, 2, 2),
								Frame = new CGRect(defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Left, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Top, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Width, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Height),
							};

							promptUpApp.AddButton("Not Interested");
							promptUpApp.AddButton("Purchase");

							// Buttons are indexed in the order they were added, so 0 is Not
							// Interested and 1 is Purchase; only index 1 calls
							// purchaseButtonClicked.
							promptUpApp.Clicked += delegate (object s, UIButtonEventArgs ee) {
								switch (ee.ButtonIndex) {
									case 0:
										break;
									case 1:
										purchaseButtonClicked();

										break;
								}
							};

							// The HUD is dismissed on every exit from the callback: empty text, a
							// null builder, or just before the prompt appears.
							BTProgressHUD.Dismiss();
							promptUpApp.Show();
						} else {
							BTProgressHUD.Dismiss();
						}
					});
				};

				WelmeBexUIUtilities.Current.ShowConfirmationWindow(MarkupStandardCompanySecurityPrompt.DoSecureSaysMessage(WelmeBexUIUtilities.Current.MarkupCMinusForStaticText("Successfully Connected! Enhanced Diagnostics Support Available For This Vehicle!"), ""), navigationController, shownAction);
			} else {
				// Without enhanced support, the standard message is used unless the reset path
				// below sets another one.
				string messageText = null;
				bool showResetDashboardSelection = false;

				//Look for no enhancement text display command
				if (!string.IsNullOrEmpty(NSUserDefaults.StandardUserDefaults.StringForKey("NoEnhancedSupportTextDisplay"))) {
					// The reset path needs a non-empty NoEnhancedSupportTextDisplay user default,
					// the Pro version not enabled, and a stored dashboard configuration for this
					// vehicle. Example: a Pro user always gets the standard message and the
					// vehicle information alert.
					showResetDashboardSelection = !PROVersionManagement.ProVersionEnabled && WelmeBexUIUtilities.Current.PersistedSettingsManager.DashboardConfigurationForVehicleExists(vehicle);
					if (showResetDashboardSelection) {
						messageText = WelmeBexUIUtilities.Current.MarkupCMinusForStaticText($"Successfully Connected! This vehicle does not support the on-screen, ETEC (Enhanced Diagnostics/Mode 22) supported dashboards. Some dashboard(s) have been disabled / deselected since you are no longer using the Paid Version of {WelmeBexUIUtilities.Current.ApplicationDisplayName()}. Additionally, if you would like to select other dashboards please select the \"Vehicle Selector\" button below. Thanks for using our product!us");
					}
				}

				if (string.IsNullOrEmpty(messageText)) {
					messageText = WelmeBexUIUtilities.Current.MarkupCMinusForStaticText("Successfully Connected! This vehicle does not support On-Screen Enhanced Diagnostics (Mode 22 Parameters/PIDs)! You will need to use the Parameter Editor/Chart/Graph option in the menu to receive enhanced data from the vehicle.");
				}

				// Either resets the vehicle's dashboard configuration through the chooser, or
				// shows an alert with an empty message whose buttons depend on demo mode.
				Action shownAction = delegate {
					if (showResetDashboardSelection) {
						WelmeBexUIUtilities.Current.ResetVehicleDasboardConfigurationWithDashboardChooser(vehicle, navigationController);
					} else {
						UIAlertController alert = UIAlertController.Create("Vehicle Information", "", UIAlertControllerStyle.Alert);

						// A real vehicle gets a single Ok. A demo vehicle gets a choice between
						// leaving demo mode, which pops to the root controller, and staying.
						if (!vehicle.IsDemoVehicle) {
							var okAction = UIAlertAction.Create("Ok", UIAlertActionStyle.Default, null);
							alert.AddAction(okAction);

							//Present Alert
							navigationController.PresentViewController(alert, true, null);
						} else {
							Action closingAction = delegate {
								navigationController.PopToRootViewController(true);
							};

							{
								var demoAction = UIAlertAction.Create("Close Demo Mode", UIAlertActionStyle.Default, (actionParameter) => {
									closingAction();
								});

								alert.AddAction(demoAction);
							}

							{
								var okAction = UIAlertAction.Create("Stay In Demo Mode", UIAlertActionStyle.Default, null);
								alert.AddAction(okAction);
							}

							//Present Alert
							navigationController.PresentViewController(alert, true, null);

						}
					}
				};

				WelmeBexUIUtilities.Current.ShowConfirmationWindow(MarkupStandardCompanySecurityPrompt.DoSecureSaysMessage(messageText, ""), navigationController, shownAction);
			}
		}

		private static void ShowIMAPNewVehicleMDialog(UINavigationController navigationController, Vehicle vehicle, bool enhancedDiagnosticsAvailable, bool showConfirmationText, Action purchaseButtonClicked)
		{
			// The IMAP flow offers only GMLAN and adds no dashboard note. Its branch without
			// enhanced support has no reset path and always ends in the vehicle information alert.
			List<OBDLinkAdapterFeatures> requiredAddDataFeatures = new List<OBDLinkAdapterFeatures> {
				OBDLinkAdapterFeatures.GMLAN,
			};

			if (enhancedDiagnosticsAvailable) {
				// Same sequence as the MAF purchase action: show the HUD, populate the manager,
				// then build the prompt in the callback.
				Action shownAction = delegate {
					BTProgressHUD.Show("Processing Purchase Response...");

					ObfusInAppPurchaseManager defaultObfusInAppPurchaseManager = new ObfusInAppPurchaseManager();
					defaultObfusInAppPurchaseManager.PopulateUsingStandardPurchaseItems(requiredAddDataFeatures, OBDLinkAdapter.AdapterSerialNumberWithoutFirmwareVersion);

					//Prepare the purchase items for display
					defaultObfusInAppPurchaseManager.PreparePurchaseItems((stringBuilder) => {
						//If no items are available then, for now, we will return and not do anything. The assumption here is that the user already has the additional features they need
						if (stringBuilder != null) {
							// As in the MAF flow, empty text means nothing to buy; a null builder
							// also dismisses the HUD.
							if (stringBuilder.Length == 0) {
								BTProgressHUD.Dismiss();
								return;
							}

							//Build some text and pop an alert so that the user is aware of the situation, then they can go for the purchase
							UIAlertView promptUpApp = new UIAlertView
							{
								Title = "Enhanced Mode Support",
								Message = stringBuilder.ToString(),
								LayoutMargins = new UIEdgeInsets(2, 2, 2, 2),
								Frame = new CGRect(defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Left, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Top, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Width, defaultObfusInAppPurchaseManager.PurchasePrompt.Frame.Height),
							};

							promptUpApp.AddButton("Not Interested");
							promptUpApp.AddButton("Purchase");

							// As in the MAF flow, index 1 (Purchase, the second button added) is
							// the only button that acts.
							promptUpApp.Clicked += delegate (object s, UIButtonEventArgs ee) {
								switch (ee.ButtonIndex) {
									case 0:
										break;
									case 1:
										purchaseButtonClicked();

										break;
								}
							};

							BTProgressHUD.Dismiss();
							promptUpApp.Show();
						} else {
							BTProgressHUD.Dismiss();
						}
					});
				};

				WelmeBexUIUtilities.Current.ShowConfirmationWindow(MarkupStandardCompanySecurityPrompt.DoSecureSaysMessage(WelmeBexUIUtilities.Current.MarkupCMinusForStaticText("Successfully Connected! Enhanced Diagnostics Support Available For This Vehicle!"), ""), navigationController, shownAction);
			} else {
				Action shownAction = delegate {
					UIAlertController alert = UIAlertController.Create("Vehicle Information", "", UIAlertControllerStyle.Alert);

					if (!vehicle.IsDemoVehicle) {
						var okAction = UIAlertAction.Create("Ok", UIAlertActionStyle.Default, null);
						alert.AddAction(okAction);

						//Present Alert
						navigationController.PresentViewController(alert, true, null);
					} else {
						Action closingAction = delegate {
							navigationController.PopToRootViewController(true);
						};

						{
							var demoAction = UIAlertAction.Create("Close Demo Mode", UIAlertActionStyle.Default, (actionParameter) => {
								closingAction();
							});

							alert.AddAction(demoAction);
						}

						{
							var okAction = UIAlertAction.Create("Stay In Demo Mode", UIAlertActionStyle.Default, null);
							alert.AddAction(okAction);
						}

						//Present Alert
						navigationController.PresentViewController(alert, true, null);
					}
				};

				// Same text as the MAF fallback message.
				string stringWithUnmatchedTags = "Successfully Connected! This vehicle does not support On-Screen Enhanced Diagnostics (Mode 22 Parameters/PIDs)! You will need to use the Parameter Editor/Chart/Graph option in the menu to receive enhanced data from the vehicle.";
				WelmeBexUIUtilities.Current.ShowConfirmationWindow(MarkupStandardCompanySecurityPrompt.DoSecureSaysMessage(WelmeBexUIUtilities.Current.MarkupCMinusForStaticText(stringWithUnmatchedTags), ""), navigationController, shownAction);
			}
		}

		public static void ShowPurchaseExtrasProductDetailsPage(Vehicle vehicle, UINavigationController navigationController)
		{
			// The HUD is shown before the adapter check, so it is up on both the connected and the
			// no-adapter paths.
			BTProgressHUD.Show("Processing Purchase Response...");

			if (OBDLinkAdapter.MainAdapter != null) {
				ObfusInAppPurchaseManager defaultObfusInAppPurchaseManager = new ObfusInAppPurchaseManager();

				// With GMSWCAN enabled on the adapter, the offered features are ExtendedTesting
				// and GMSWCAN; otherwise only GMLAN.
				if (OBDLinkAdapter.MainAdapter.FeatureEnabled(OBDLinkAdapterFeatures.GMSWCAN)) {
					defaultObfusInAppPurchaseManager.PopulateUsingStandardPurchaseItems(new List<OBDLinkAdapterFeatures> {
						OBDLinkAdapterFeatures.ExtendedTesting,
						OBDLinkAdapterFeatures.GMSWCAN,
					}, OBDLinkAdapter.AdapterSerialNumberWithoutFirmwareVersion);
				} else {
					defaultObfusInAppPurchaseManager.PopulateUsingStandardPurchaseItems(new List<OBDLinkAdapterFeatures> {
						OBDLinkAdapterFeatures.GMLAN
					}, OBDLinkAdapter.AdapterSerialNumberWithoutFirmwareVersion);
				}

				//Prepare the purchase items for display
				defaultObfusInAppPurchaseManager.PreparePurchaseItems((stringBuilder) => {
					//At this point, if we could not prepare any additional items then we will return!
					if (stringBuilder != null && stringBuilder.Length == 0) {
						// Only a non-null, empty builder ends here; a null builder goes on to the
						// section and row check below.
						BTProgressHUD.Dismiss();
						return;
					}

					//If the page we ended up with includes items / entries, this will return a small NUMBER, as we have title / heading cells and the like
					if (defaultObfusInAppPurchaseManager.PurchasePrompt.NumberOfSections() > 2 || defaultObfusInAppPurchaseManager.PurchasePrompt.RowsInSection(1) > 0) {
						// Reached when PurchasePrompt has more than two sections or any row in
						// section 1. For example, two sections with an empty section 1 fall to the
						// else branch, which only dismisses the HUD. With the no-connection
						// setting on, the manager goes to the no-connection dialog without the HUD
						// being dismissed here.
						if (NoConnectionSettings) {
							prepareNoConnectionPurchaseDialog(vehicle, navigationController, defaultObfusInAppPurchaseManager);
						} else {
							// The connected dialog receives the full AdapterSerialNumber, while
							// population above used the serial without firmware version.
							prepareConnectedPurchaseDialog(OBDLinkAdapter.AdapterSerialNumber, navigationController, defaultObfusInAppPurchaseManager);

							BTProgressHUD.Dismiss();
							defaultObfusInAppPurchaseManager.PurchasePrompt.Show();
						}
					} else {
						BTProgressHUD.Dismiss();
					}
				});
			} else {
				// With no adapter, the no-connection dialog is used without a purchase manager.
				prepareNoConnectionPurchaseDialog(vehicle, navigationController);
			}
		}

		#region Handle Users Asking For A Specific 'Enhanced" Vehicle

		/// <summary>
		/// Builds an action sheet with one action per candidate vehicle, each passing its vehicle
		/// and true to possibleVehicleSelected, plus a contact entry and a help entry. An empty
		/// list leaves only those two entries.
		/// </summary>
		public static void ShowNeedVehicleSelectionDialogs(UINavigationController navigationController, List<VehicleWithEnhancedSupportFlag> possibleVehicles, Action<VehicleWithEnhancedSupportFlag, bool> possibleVehicleSelected)
		{
			UIAlertController controller = UIAlertController.Create("Enhanced Data", "Enhanced Data is not supported for your vehicle at this time. If you believe your vehicle supports Enhanced Data, please choose the appropriate vehicle selection from the list below:", UIAlertControllerStyle.ActionSheet);

			foreach (var vehicleWithEnhancedFlag in possibleVehicles) {
				// The foreach variable is a fresh variable on each iteration, so each action
				// reports its own vehicle.
				var possibleVehicleAction = UIAlertAction.Create(vehicleWithEnhancedFlag.Vehicle.Name, UIAlertActionStyle.Default, (actionParameter) => {
					possibleVehicleSelected(vehicleWithEnhancedFlag, true);
				});

				controller.AddAction(possibleVehicleAction);
			}

			// Request Attention
			WelmeBexUIUtilities.Current.MainViewConfirmationWindow.LayoutMargins = new UIEdgeInsets(2, 2, 2, 10);

			// The shared MainViewConfirmationWindow gets new margins, and its frame is set to the
			// number pad frame only when RequestNumberPadAttention returns one; otherwise the
			// earlier frame is kept.
			CGRect? numberPadFrame = WelmeBexUIUtilities.Current.RequestNumberPadAttention();
			if (numberPadFrame != null) {
				WelmeBexUIUtilities.Current.MainViewConfirmationWindow.Frame = new CGRect(numberPadFrame.Value.Left, numberPadFrame.Value.Top, numberPadFrame.Value.Width, numberPadFrame.Value.Height);
			}

			// The pagination switches span the full screen width, 40 points high, starting 8
			// points above the window's top as just set.
			WelmeBexUIUtilities.Current.MainViewConfirmationWindowPaginationSwitches.Frame = new CGRect(UIScreen.MainScreen.Bounds.GetMinX(), WelmeBexUIUtilities.Current.MainViewConfirmationWindow.Frame.Top - 8, UIScreen.MainScreen.Bounds.Width, 40);

			// After the contact window closes, this same sheet is built and shown again with the
			// same vehicles and callback.
			var insuranceAction = UIAlertAction.Create("Insurance Vehicle, or More Information", UIAlertActionStyle.Default, (actionParameter) => {
				WelmeBexUIUtilities.Current.WindowWithAllContactInformationSimple(navigationController, delegate (object s, ViewClosingEventArgs ee) {
					MainViewControllerHelper.ShowNeedVehicleSelectionDialogs(navigationController, possibleVehicles, possibleVehicleSelected);
				});
			});

			controller.AddAction(insuranceAction);

			var learnMoreAction = UIAlertAction.Create("Learn More About Enhanced Data", UIAlertActionStyle.Default, (actionParameter) => {
				WelmeBexUIUtilities.Current.AttemptShowingHTMLFile("Vehicle Support.html", "Help / Information", navigationController);
			});

			controller.AddAction(learnMoreAction);
			// Presented on the given navigation controller; the chosen action's handler runs after
			// the sheet is dismissed.
			navigationController.PresentViewController(controller, true, null);
		}

		#endregion
	}
}

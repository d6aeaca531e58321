using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BigTed;
using ExternalAccessory;
using Foundation;
using WelmeBex.OBD2;
using WelmeBex.OBD2.DataCapture;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.OBD2.Logging;
using WelmeBex.OBD2.Vehicle;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using UIKit;
using Vehicle = WelmeBex.Utilities.VehicleManagement.Vehicle;  // This is need to disambiguate the 'Vehicle' class used in this file.

namespace WelmeBex.Mobile.Applications.Components
{
	internal partial class ScanToolHelper
	{
		#region Private properties

		private IDialogDisplay dialogDisplay;
		private bool lastConnectionStateConnected = false;
		private bool isConnecting;

		private BluetoothLeScanHelper bleScanHelper;

		private NSObject externalAccessoryObserver;

		private object automaticConnectionMutex = new object();

		#endregion

		#region Initialization

		internal ScanToolHelper(IDialogDisplay dialogDisplay)
		{
			this.dialogDisplay = dialogDisplay;

            //  Wire up to needed events on creation.
            CrossPlatformEventManager.ScanTool.ConnectionChanged += ScanTool_ConnectionChanged;
            CrossPlatformEventManager.ScanTool.DisplayUserMessage += ScanTool_DisplayUserMessage;
            MessageLog.Instance.ConnectionMessageAvailable += MessageLog_ConnectionMessageAvailable;
		}

		#endregion

		#region Internal members

		internal void Connect(ConnectOptions connectOptions)
		{
			ConnectOptions connectOptionsLocal = connectOptions;

			if (ScanTool.Instance.EnhancedDiagnostics.IsRetrievingNetworks == false)
			{
				System.Diagnostics.Debug.WriteLine("BlueDriver background no longer retrieving networks");

				WelmeBex.OBD2.Enhanced.EnhancedDiagnostic diagnostic = ScanTool.Instance.EnhancedDiagnostics.GetEnhancedDiagnostics();
				WelmeBex.Utilities.VehicleManagement.Vehicle vehicle = BDCore.GetLinkedVehicle();

				// OK, now we are connected. We have to decide what to do next.
				bool rescanModules = BDCore.SettingsManager.MandatorySettings.RescanNetworks;

				if (ScanTool.Instance.ElmVariant != ElmVariant.OBDLinkMX)
				{
					if (Settings.BlueDriver.EnhancedEnabled == false)
					{
						connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
						{
							PerformModuleNetworkScan(connectOptionsLocal, diagnostic, vehicle, rescanModules);
						});
						return;
					}
				}

				PerformModuleNetworkScan(connectOptionsLocal, diagnostic, vehicle, rescanModules);
			}
			else
			{
                System.Diagnostics.Debug.WriteLine ("BlueDriver background still retrieving networks");
				CrossPlatformEventManager.CallOnMainThread( () => Connect(connectOptions ));
			}
		}

		private void PerformModuleNetworkScan(ConnectOptions connectOptions, WelmeBex.OBD2.Enhanced.EnhancedDiagnostic diagnostic, Vehicle vehicle, bool rescanModules)
		{
			ConnectOptions connectOptionsLocal = connectOptions;

            // we connected... while on the main thread animate dialog away since we are done with it.
			CrossPlatformEventManager.CallOnMainThread( () => 
			{
				WelmeBex.OBD2.CommunicationProtocol protocol;

				if ( ScanTool.Instance.ElmVariant == ElmVariant.OBDLinkMX )
					protocol = Settings.BlueDriver.OBDLinkMX.Wifi.Protocol;
				else
					protocol = ScanTool.Instance.CommunicationSettings.Protocol;

				if (Settings.BlueDriver.EnhancedEnabled == true)
				{
					if ((diagnostic != null) && ((diagnostic.LocalIslands[ScanTool.Instance.ConnectedProtocol] == null) || diagnostic.LocalIslands[ScanTool.Instance.ConnectedProtocol].Islands.Count <= 0))
					{
						if (ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks.Count <= 0)
						{
							connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
							{
								ConnectNoEnhancedNetworkorWarningPrompt(connectOptionsLocal, null);
							});
							return;
						}

						// Networks were found already, we don't need to prompt them
						if (ShouldShowConnectionDialogBasedOnCommunicationType == false)
						{
							connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
							{
								doConnect(connectOptionsLocal, ScanTool.Instance.EnhancedDiagnostics.EnhancedNetwork, true);
							});
						}
						else
						{
							connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
							{
								ConnectNoEnhancedNetworkorWarningPrompt(connectOptionsLocal, null);
							});
						}
					}
					else
					{
						connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
						{
							WelmeBex.OBD2.Enhanced.EnhancedNetwork enhancedNetwork;

							// Read previously recorded enhanced network for this vehicle.
							if ((vehicle != null) && (vehicle.EnhancedNetwork != null) && (diagnostic != null) && (diagnostic.EnhancedNetworks.Count > 0))
							{
								WelmeBex.OBD2.Enhanced.IIdentification identification = vehicle.EnhancedNetwork.Normalize(diagnostic.Devices, diagnostic.EnhancedNetworks);

								if (identification != null)
									enhancedNetwork = diagnostic.EnhancedNetworks.Find(identification);
								else
									enhancedNetwork = null;
							}
							else
								enhancedNetwork = null;

							// If we don't have a known enhanced network for this car, 
							// or the user wants to rescan... do an enhanced network scan
							if ((enhancedNetwork == null) || (rescanModules == true))
							{
								NetworkScanOperation networkOperation = new NetworkScanOperation(connectOptionsLocal, new EnhancedNetwork());

								// Search for compatible network.
								networkOperation.Execute();
							}
							else
							{
								System.Diagnostics.Debug.WriteLine("From Car");

								ScanTool.Instance.EnhancedDiagnostics.SelectEnhancedNetwork(enhancedNetwork);
							}
						});
					}
				}
				else
				{
					connectOptionsLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
					{
						ConnectNoEnhancedNetworkPrompt(connectOptionsLocal, null);
					});
				}
			});
		}
		
		internal void PromptUserAndPerformModuleNetworkScan(ConnectOptions connectOptions, WelmeBex.OBD2.Enhanced.EnhancedDiagnostic diagnostic, Vehicle vehicle, bool rescanModules)
		{
			// Display modal "Select Module Network" dialog.
			IDialogDisplay dialog = CommonUITasks.DisplayIndeterminateProgress(connectOptions.DialogDisplay, Constants.SelectCarModuleNetworkMsg, Constants.ProgressTitle);

			EnhancedDiagnosticOptions enhancedDiagnosticOptions = new EnhancedDiagnosticOptions(null, null, (progressPercent, progressMessage) =>
			{
				// Display progress to the user.
				// call the main thread
				CrossPlatformEventManager.CallOnMainThread( () => dialog.DisplayProgress(progressPercent, progressMessage));
			});

			Action action = () =>
			{
                //  Remove the progress dialog.
				System.Diagnostics.Debug.WriteLine("from Scan Finished");

				dialog.Dismiss();

				connectOptions.DialogDisplay.HideAndExecuteFinalCallback(() =>
					{
						if ((enhancedDiagnosticOptions.Result != null) && ((diagnostic.LocalIslands[ScanTool.Instance.ConnectedProtocol] == null) || (diagnostic.LocalIslands[ScanTool.Instance.ConnectedProtocol].Islands.Count == 0)))
						{
							if (ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks.Count == 0)
							{
								ConnectOptions connectOptionLocal = connectOptions;

								connectOptionLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
									{
										ConnectNoEnhancedNetworkorWarningPrompt(connectOptionLocal, null);
									});
							}
							else
							{
								if (ShouldShowConnectionDialogBasedOnCommunicationType == false)
								{
									ConnectOptions connectOptionLocal = connectOptions;

									connectOptionLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
										{
											doConnect(connectOptionLocal, ScanTool.Instance.EnhancedDiagnostics.EnhancedNetwork, true);
										});
								}
								else
								{
									ConnectNoEnhancedNetworkorWarningPrompt(connectOptions, null);
								}
							}
						}
						else
						{
							ConnectOptions connectOptionLocal = connectOptions;

							connectOptionLocal.DialogDisplay.HideAndExecuteFinalCallback(() =>
								{
									WelmeBex.OBD2.Enhanced.EnhancedNetwork enhancedNetwork;

									// Read previously recorded enhanced network for this vehicle.
									if ((vehicle != null) && (vehicle.EnhancedNetwork != null) && (diagnostic.EnhancedNetworks.Count > 0))
									{
										WelmeBex.OBD2.Enhanced.IIdentification identification = vehicle.EnhancedNetwork.Normalize(diagnostic.Devices, diagnostic.EnhancedNetworks);

										if (identification != null)
											enhancedNetwork = diagnostic.EnhancedNetworks.Find(identification);
										else
											enhancedNetwork = null;
									}
									else
										enhancedNetwork = null;

									// If we don't have a known enhanced network for this car, 
									// or the user wants to rescan... do an enhanced network scan
									if ((enhancedNetwork == null) || (rescanModules == true))
									{
										// OK, user so do an enhanced network scan
										NetworkScanOperation networkOperation = new NetworkScanOperation(connectOptionLocal, new EnhancedNetwork());
										networkOperation.Execute();
									}
									else
									{
										// Get the enhanced network details.
										System.Diagnostics.Debug.WriteLine("From Second");

										ScanTool.Instance.EnhancedDiagnostics.SelectEnhancedNetwork(enhancedNetwork);
									}
								});
						}
					});
			};

			diagnostic.RetrieveEnhancedNetworks(action, false);
		}

		internal void ConnectNoEnhancedNetworkPrompt(ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork)
		{
			IElmDevice device = ScanTool.Instance.GetElmDevice();

			if ((device != null) && (ShouldShowConnectionDialogBasedOnCommunicationType == false || (Settings.BlueDriver.AlwaysConnectInStandbyMode == true)))
			{
				doConnect(connectOptions, null, connectOptions.IsReconnecting);
                return;
            }

			// Prompt the user about the device baud connection setting.
			CommonUITasks.DisplayModalItemList( connectOptions.DialogDisplay,
				new ActionListModalElement( Localizations.Current.ScanToolActionListTitle, Localizations.Current.ScanToolActionListMessage,
					// Off the bat, offer to connect with no special settings.
					// Connect.
					new ActionListModalItem(Localizations.Current.Connect, (selectedAction) =>
						{	
							// No need to prevent connection workflow, already doing that.
							doConnect(connectOptions, null, false);
						}, false, true, true),

					// Connect at baud setting 1.
					new ActionListModalItem("38 kbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 38400u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
                        }),

					// Connect at 2 Mbps.
					new ActionListModalItem("2 Mbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 2000000u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
						}),

					// Connect at baud setting 2.
					new ActionListModalItem("3 Mbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 3000000u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
						}),

					// Connect at baud setting 5.
					new ActionListModalItem("18 Mbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 18000000u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
						}),

					// Connect at baud setting 4.
					new ActionListModalItem("4.5 Mbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 4500000u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
						}),

					// Connect at baud setting 3.
					new ActionListModalItem("6 Mbps", (selectedAction) =>
						{
							BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate = 6000000u;
                            CommonUITasks.DisplayProgressAndExecute(connectOptions.DialogDisplay, "", Localizations.Current.Connecting, () =>
                                { doConnect(connectOptions, null, false);});
						})
					)
			);
		}

		private void ConnectNoEnhancedNetworkorWarningPrompt(ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork)
		{
			IElmDevice device = ScanTool.Instance.GetElmDevice();

			if ((device != null) && ((ShouldShowConnectionDialogBasedOnCommunicationType == false) || (Settings.BlueDriver.AlwaysConnectInStandbyMode == true)))
			{
				doConnect(connectOptions, null, connectOptions.IsReconnecting);
				return;
			}

			// User doesn't have enhanced mode enabled
			// Let scan tool use MessageLog to report message to the user
			string message = "No compatible scan modes found.  Please check the adapter and configuration of the vehicle.";
			UserMessageEventArgs e = new UserMessageEventArgs(Localizations.Current.ScanToolDialogTitleBluetoothError, message, new Dictionary<string, string>() { { "OK", "OK" } });
			if (CurrentApplication.Model == ModelType.iPhone)
            {
                CommonUITasks.DisplayModalMultipleOptions(this.dialogDisplay, Localizations.Current.ScanToolDialogTitleBluetoothError, message, new string[] { Localizations.Current.OK });
            }
            else
            {
                DisplayUserMessage(e);
            }
		}

		private bool ShouldShowConnectionDialogBasedOnCommunicationType
		{
			get
			{
				return Settings.BlueDriver.EnhancedEnabled;
			}
		}

		private void doWiFiConnect(ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork, bool connectSilently)
		{
			CommonUITasks.DisplayIndeterminateProgress(connectOptions.DialogDisplay, Localizations.Current.ScanToolDialogTitleATCheck);
			UIApplication.SharedApplication.BeginIgnoringInteractionEvents();
			if (ScanTool.Instance.ElmVariant == ElmVariant.OBDLinkMX)
			{
				// OBDLink MX should always use WPA2 with its TCP config... always
				OBDLinkWiFiIdentifyResult result = ScanTool.Instance.IdentifyOBDLinkMXWiFi(false);

				if (result.Success)
				{
					ScanTool.Instance.UseWPA2 = true;
					ScanTool.Instance.CommunicationSettings.Protocol = Settings.BlueDriver.OBDLinkMX.Bluetooth.Protocol;
				}
			}

			System.Diagnostics.Debug.WriteLine("doWiFiConnect");

			this.doConnectCore(connectOptions, enhancedNetwork, connectSilently, BDCore.SettingsManager.MandatorySettings.GetConnectionSettings());
			UIApplication.SharedApplication.EndIgnoringInteractionEvents();
		}

		private void doOBDLinkMXWiFiConnect(ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork, bool connectSilently)
		{
            BTProgressHUD.Show(Localizations.Current.OBDLinkMXWifiConnecting, maskType: ProgressHUD.MaskType.Clear);
			// Perform OBDLink MX Bluetooth settings check first.
			UIApplication.SharedApplication.BeginIgnoringInteractionEvents();
			Task.Factory.StartNew(() =>
				{
					OBDLinkWiFiIdentifyResult result = ScanTool.Instance.IdentifyOBDLinkMXWiFi(false);

					CrossPlatformEventManager.CallOnMainThread( () =>
						{
							UIApplication.SharedApplication.EndIgnoringInteractionEvents();
							BTProgressHUD.Dismiss();
							System.Diagnostics.Debug.WriteLine("doOBDLinkMXWiFiConnect");

							if (result.Success == true)
							{
								ScanTool.Instance.CommunicationSettings.Protocol = Settings.BlueDriver.OBDLinkMX.Wifi.Protocol;

								doConnect(connectOptions, enhancedNetwork, connectSilently);
							}
						});
				});
		}

		private void doConnectCore(ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork, bool connectSilently, ConnectionSettings connectionSettings)
		{
			ConnectOptions connectOptionsLocal = connectOptions;
			CommunicationProtocol obd2Protocol = connectionSettings.PreferredCommunicationProtocol;
			bool doAutomaticSearch = (obd2Protocol == CommunicationProtocol.AUTO) || (obd2Protocol == CommunicationProtocol.Unknown);
			EnhancedNetwork enhancedNetworkLocal = enhancedNetwork;

ScanTool.Instance.CommunicationSettings.Protocol = obd2Protocol;

			if (connectOptionsLocal.ConnectionCompleteAction != null)
				CrossPlatformEventManager.CallOnMainThreadAfter(connectOptionsLocal.ConnectionCompleteAction, Constants.ScanToolDialogDismissalTime);
			
			System.Diagnostics.Debug.WriteLine("Trying to connect");
			ScanTool.Instance.BeginConnect(doAutomaticSearch,
				(success, error) =>
				{
					reportConnectionInformation();

					if (success == true)
					{
						// we aren't connecting anymore, thus enable screen to lock
						UIApplication.SharedApplication.IdleTimerDisabled = false;

						// If saving region is turned on, capture the data.
						if (Settings.BlueDriver.RegionCaptureEnabled == true)
						{
							string filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyyMMdd_HHmmss}.csv", DateTime.UtcNow);
							RegionCaptureLog.Instance.StartCapture(CoreConvert.GetDocumentPath(filename), BDCore.SelectedVehicle);
						}

						// Save the valid connection settings.
						BDCore.SettingsManager.MandatorySettings.LiveDataConnectionSettings = ScanTool.Instance.CommunicationSettings;

						CrossPlatformEventManager.CallOnMainThread( () =>
							{
								if (ScanTool.Instance.EnhancedDiagnostics.IsRetrievingNetworks == false)
								{
									System.Diagnostics.Debug.WriteLine("Not retrieving networks");

									WelmeBex.OBD2.Enhanced.EnhancedDiagnostic diagnostic = ScanTool.Instance.EnhancedDiagnostics.GetEnhancedDiagnostics();
									WelmeBex.Utilities.VehicleManagement.Vehicle vehicle = BDCore.GetLinkedVehicle();

									// OK, now we are connected. We have to decide what to do next.
									bool rescanModules = BDCore.SettingsManager.MandatorySettings.RescanNetworks;

									storeBluetoothLeIdentiferIfSet(ScanTool.Instance.CurrentConnectionSettings ?? connectionSettings);

									if (ScanTool.Instance.ElmVariant != ElmVariant.OBDLinkMX)
									{
										if (Settings.BlueDriver.EnhancedEnabled == false)
										{
                                            // Unknown protocol, we found it autmatically, thus allow them to continue with connection anyway
                                            if (vehicle != null && (vehicle.EnhancedNetwork == null || vehicle.EnhancedNetwork.Interface == CommunicationInterface.Unknown))
                                            {
                                                vehicle.EnhancedNetwork = new EnhancedNetwork();
                                                vehicle.EnhancedNetwork.Interface = CommunicationInterface.J1850PWM;
                                                PromptUserAndPerformModuleNetworkScan(connectOptions, diagnostic, vehicle, rescanModules);
                                                return;
                                            }

                                            // User doesn't have enhanced mode enabled
											// Let scan tool use MessageLog to report message to the user
											string message = "No compatible scan modes found.  Please check the adapter and configuration of the vehicle.";
											UserMessageEventArgs e = new UserMessageEventArgs(Localizations.Current.ScanToolDialogTitleBluetoothError, message, new Dictionary<string, string>() { { "OK", "OK" } });
											if (CurrentApplication.Model == ModelType.iPhone)
				                            {
				                                CommonUITasks.DisplayModalMultipleOptions(this.dialogDisplay, Localizations.Current.ScanToolDialogTitleBluetoothError, message, new string[] { Localizations.Current.OK });
				                            }
				                            else
				                            {
				                                DisplayUserMessage(e);
                                                connectOptions.DialogDisplay.HideAndExecuteFinalCallback(() =>
                                                {
                                                    ConnectNoEnhancedNetworkPrompt(connectOptionsLocal, enhancedNetworkLocal);
                                                });
				                            }
											return;
										}
									}

                                    // Unknown protocol, we found it autmatically, thus allow them to continue with connection anyway
                                    if (vehicle != null && (vehicle.EnhancedNetwork == null || vehicle.EnhancedNetwork.Interface == CommunicationInterface.Unknown))
                                    {
                                        vehicle.EnhancedNetwork = new EnhancedNetwork();
                                        vehicle.EnhancedNetwork.Interface = CommunicationInterface.J1850PWM;
                                    }
									PerformModuleNetworkScan(connectOptions, diagnostic, vehicle, rescanModules);
								}
								else
								{
									System.Diagnostics.Debug.WriteLine("Still retrieving networks");
									Connect(connectOptions);
								}
							});
					}
					else
					{
						reportConnectionInformation();

						// If save regions and the connection is interrupted, stop save region.
						RegionCaptureLog.Instance.StopCapture();

						CrossPlatformEventManager.CallOnMainThread( () =>
							{
								dismissConnectionDialogAndDisplayError(error, CrossPlatformEventManager.WasCanceled);
							});
					}
				}, connectionSettings);
		}

		private void storeBluetoothLeIdentiferIfSet(ConnectionSettings connectionSettings)
		{
			// Check if there is a BluetoothLEDevice that the user selected.
			if ((connectionSettings != null) && (connectionSettings.Port is BluetoothLEPortDescriptor))
			{
				BluetoothLEPortDescriptor bleDescriptor = (BluetoothLEPortDescriptor)connectionSettings.Port;

				// Update the settings information so that successful connections can be made in the future.
				BDCore.SettingsManager.AdvancedSettings.OBD2InterfaceSettings.BluetoothLE.BluetoothIdentifier = bleDescriptor.Port.PeripheralIdentifier.AsString();
			}
		}

		private void dismissConnectionDialogAndDisplayError( Exception error, bool userCancelled = false )
		{
			reportConnectionInformation();

			// Convert the error to a user friendly message.
			ConnectionFailureReason reason = ConnectionFailureReasonExtensions.FromException(error);

			System.Diagnostics.Debug.WriteLine ("reason & success {0} {1}", reason, userCancelled);
			// If regions was enabled, save what data we were able to capture.
			RegionCaptureLog.Instance.StopCapture();

			// Set the action list.
			IEnumerable<Action> actionEnumeration = new Action[] { () =>
			{
				// Clear the BT selection, and store that into the advanced settings
				DocumentSettings.Instance.ConnectionInfo = new OBD2InterfaceConnectionInformation();
				BDCore.SettingsManager.AdvancedSettings.OBD2InterfaceSettings.BluetoothLE.BluetoothIdentifier = string.Empty;

				// Only show the Selector when a reconnect dialog is inplace
				if (this.dialogDisplay != null)
				{
					this.dialogDisplay.DismissAndExecuteFinalCallback(() => Connect(new ConnectOptions(new NullDialogDisplay())));
				}
				else
				{
					Connect(new ConnectOptions(new NullDialogDisplay()));
				}

			}};

			// Clear the current connection attempt.
			ScanTool.Instance.CloseConnection ();
			CommonUITasks.DisplayConnectionErrorAlert(this.dialogDisplay, false, userCancelled, reason, actionEnumeration);
		}

		private static void reportConnectionInformation()
		{
			#if DEBUG
			// Report if this connection is configured to log data.
			BDCore.ReportAnalytics(ScanTool.Instance.CommunicationSettings.LogData, "Connect",
				ScanTool.Instance.CommunicationSettings.LogData ? CoreConvert.GetLoggingFilePath() : null);
			#endif
		}

		public static void ExecuteWithNoDataRetry(bool rethrowException, Action del)
		{
			try
			{
				del();
			}
			catch (Exception ex)
			{
				// There is currently only one way to get a NoDataException from live data...
				if (IsNoDataException(ex) == true)
				{
					// Retry the operation if the ScanTool is still connected to the vehicle in some form.
					if (ScanTool.Instance.State == ConnectionState.PortConnectedDeviceConnectedStandby)
					{
						System.Diagnostics.Debug.WriteLine("Retrying No Data Exception, it is bad!");
						// Keep the debug here
						System.Diagnostics.Debugger.Break();
						del();
					}
				}
				else
				{
					if (rethrowException == true)
						throw;
				}
			}
		}

		internal static void CheckForJ1850AndVehicleInMotion()
		{
			// Check ScanTool connection type
			CommunicationProtocol currProtocol = ScanTool.Instance.ConnectedProtocol;

			if (((ScanTool.Instance.EnhancedDiagnostics.EnhancedNetwork != null) && ((ScanTool.Instance.EnhancedDiagnostics.EnhancedNetwork.GetAttribute<CommunicationInterface>() == CommunicationInterface.J1850PWM) ||
				(ScanTool.Instance.EnhancedDiagnostics.EnhancedNetwork.GetAttribute<CommunicationInterface>() == CommunicationInterface.J1850VPW)))
				|| (currProtocol == CommunicationProtocol.SAEJ1850PWM) ||
				(currProtocol == CommunicationProtocol.SAEJ1850VPWOBDII)) 
			{
				// Check Vehicle Speed to avoid any sudden movement while loading scanner
				Signal speedSignal = ScanTool.Instance.VehicleMonitor.CurrentSignals.Find(OBDModuleId.Engine, ParameterIdentification.Speed.PID);
				VehicleMonitor.FetchSpeed(speedSignal);
				if (speedSignal != null)
				{
					if (speedSignal.NumericValue > 0)
					{
						CommonUITasks.DisplayIndeterminateProgress(
							CrossPlatformEventManager.CurrentApplicationForegroundView, Localizations.Current.DocScanInPrg);
					}
				}
			}
		}
		#endregion

		#region Private methods

		private void ScanTool_ConnectionChanged(object sender, ConnectionStateEventArgs e)
		{
			if (e.Status == ConnectionStatus.Connecting)
				ClearConnectionMessages();
			HandleConnectionChanged (sender, e);
		}

		private void MessageLog_ConnectionMessageAvailable(object sender, MessageLogEventArgs e)
		{
			string message = e.Message.Message;

			CrossPlatformEventManager.CallOnMainThread ( () => {
				UserMessageEventArgs messageArgs = new UserMessageEventArgs(WelmeBex.OBD2.Logging.MessageLog.ScanTool.Category, message);
				DisplayUserMessage(messageArgs);
			});
		}

		private void HandleConnectionChanged(object sender, ConnectionStateEventArgs e)
		{
			bool shouldDisplayStatusBar = false;

			System.Diagnostics.Debug.WriteLine("ConnectionChanged");

			switch (ScanTool.Instance.State)
			{
				case ConnectionState.PortConnectedDeviceConnectedStandby:
					{
						StandardConnectionNotification("ECU Connected");

						if (BDCore.ConnectedElmVersion == null)
						{
							BDCore.ConnectedElmVersion = ScanTool.Instance.GetElmDevice();
							BDCore.ConnectedElmVersionDate = DateTime.UtcNow;
						}

						if ((dialogDisplay != null) && (dialogDisplay.ReadAndResetTemporaryFlag == true))
						{
							shouldDisplayStatusBar = true;
						}

						// now you can lock device again
						UIApplication.SharedApplication.IdleTimerDisabled = false;

						break;
					}
				case ConnectionState.PortConnectedDeviceConnectedActive:
					{
						StandardConnectionNotification("Scanning");
						// Just assume that opening connection, means to start logging
						LogFile.LogActiveConnectionEvent();

						// do not let the device lock itself
						UIApplication.SharedApplication.IdleTimerDisabled = true;

						shouldDisplayStatusBar = true;
						break;
					}
				default:
					{
						StandardConnectionNotification("Disconnected");
						break;
					}
			}

			if (shouldDisplayStatusBar)
				System.Diagnostics.Debug.WriteLine("Temporary Text");
		}

		private void ScanTool_DisplayUserMessage(object sender, UserMessageEventArgs e)
		{
			// call DisplayUserMessage on main thread since it has to do with UI...
			CrossPlatformEventManager.CallOnMainThread ( () => DisplayUserMessage(e));
		}

		#endregion

		#region Automatic Connection Code

		internal void HandleAutomaticConnections()
		{
			// Currently, the only two official ELM interfaces are the generic ELM327 Wi-Fi and OBDLink MX Wi-Fi adapters.
			switch (ScanTool.Instance.ElmVariant)
			{
				case ElmVariant.OBDLinkMX:
				case ElmVariant.Elm327Wifi:
				{
					// Handle foreground and background situation
					enableExternalAccessoryNotifications();

					doWiFiNetworkChangeNotifications(true);
					break;
				}
				case ElmVariant.Bluetooth:
				case ElmVariant.BluetoothLE:
				{
					// Enable bluetooth background communication when the Auto setting is enabled only.
					if (Settings.BlueDriver.AutoConnectEnabled == true)
						doBackgroundBluetoothHandling();

					break;
				}
			}
		}

		internal void DisableAutomaticConnections()
		{
			if (ScanTool.Instance.ElmVariant == ElmVariant.OBDLinkMX || ScanTool.Instance.ElmVariant == ElmVariant.Elm327Wifi)
			{
				// Disable external accessory notifications so that the app can handle its closure properly.
				disableExternalAccessoryNotifications();

				// Always disable the network change notifications.
				doWiFiNetworkChangeNotifications(false);
			}

			// Disable any background bluetooth activities.
			disableBackgroundBluetoothHandling();
		}

		private void disableExternalAccessoryNotifications()
		{
			if (externalAccessoryObserver != null)
			{
				NSNotificationCenter.DefaultCenter.RemoveObserver(externalAccessoryObserver);
				EAAccessoryManager.SharedAccessoryManager.UnregisterForLocalNotifications();

				externalAccessoryObserver = null;
			}
		}

		internal void DoAutomaticConnection()
		{
			// Only do automatic connection on PortDisconnected state.
			if (ScanTool.Instance.State == ConnectionState.PortDisconnected)
			{
				lock (automaticConnectionMutex)
				{
					isConnecting = true;
				}

				ConnectOptions connectOptions = new ConnectOptions(new NullDialogDisplay())
				{
					ConnectToInterfaceOnly = true
				};

				switch (ScanTool.Instance.ElmVariant)
				{
					case ElmVariant.Elm327Wifi:
						{
							doConnect(connectOptions, null, true);
							break;
						}
					case ElmVariant.OBDLinkMX:
						{
							ConnectionSettings connectionSettings = new ConnectionSettings(Settings.BlueDriver.OBDLinkMX.Wifi.Protocol, 0u, false,
							    new WiFiPortDescriptor(), false, 2000u, 10000u);

							doConnectCore(connectOptions, null, true, connectionSettings);
							break;
						}
					case ElmVariant.Bluetooth:
						{
							connectToBluetoothAdapterIfFound();
							connectToWifiAdapterIfSsidFound();
							break;
						}
					case ElmVariant.BluetoothLE:
						{
							connectToBluetoothLeAdapterIfFound();

							break;
						}
				}

				lock (automaticConnectionMutex)
				{
					isConnecting = false;
				}
			}
		}

		private void HandleSSIDChanged(object sender, EventArgs e)
		{
			if (ScanTool.Instance.State == ConnectionState.PortDisconnected)
			{
				DoAutomaticConnection();
			}
		}

		#endregion

		#region Wi-Fi handling Code

		private void enableExternalAccessoryNotifications()
		{
			if (externalAccessoryObserver == null)
			{
				EAAccessoryManager.SharedAccessoryManager.RegisterForLocalNotifications();
				externalAccessoryObserver = NSNotificationCenter.DefaultCenter.AddObserver(EAAccessoryManager.DidConnectNotification, (NSNotification notification) =>
					{
						if (ScanTool.Instance.State == ConnectionState.PortDisconnected)
						{
							EAAccessory accessory = notification.UserInfo[EAAccessoryManager.AccessoryKey] as EAAccessory;
							string manufacturerName = (accessory != null) ? accessory.Manufacturer : null;
							if ("PLX Devices".Equals(manufacturerName))
							{
								// Check for OBDLink MX
								string name = accessory.Name;
								if (ScanTool.NameOfOBDLinkMX.Equals(name))
								{
									lock(automaticConnectionMutex)
									{
										isConnecting = true;
									}

									doOBDLinkMXWiFiConnect(new ConnectOptions(this.dialogDisplay)
									{
										ConnectToInterfaceOnly = true
									}, null, true);

									lock(automaticConnectionMutex)
									{
										isConnecting = false;
									}
								}
							}
						}
					});
			}
		}

		private void connectToWifiAdapterIfSsidFound()
		{
			// This logic is only done on iOS.
			if (CurrentApplication.Platform == PlatformType.iOS)
			{
				// Check to see if Wi-Fi settings are valid.
				if ((BDCore.SettingsManager.MandatorySettings.LiveDataConnectionSettings != null) && (BDCore.SettingsManager.MandatorySettings.LiveDataConnectionSettings.Port is WiFiPortDescriptor) &&
					(BDCore.SettingsManager.MandatorySettings.LiveDataConnectionSettings.Port.IPAddress == null) && (BDCore.SettingsManager.MandatorySettings.LiveDataConnectionSettings.Port.TcpPort == 0U))
				{
					string ssid = CrossPlatformEventManager.SsidController.GetCurrentSsid();
					if (ssidToConnectionElmDevices.ContainsKey(ssid) == true)
					{
						lock (automaticConnectionMutex)
						{
							isConnecting = true;
						}

						doConnect(new ConnectOptions(new NullDialogDisplay())
						{
							ConnectToInterfaceOnly = true
						}, null, true);

						lock (automaticConnectionMutex)
						{
							isConnecting = false;
						}
					}
				}
			}
		}

		private void doConnect( ConnectOptions connectOptions, EnhancedNetwork enhancedNetwork, bool connectSilently )
		{
			switch (ScanTool.Instance.ElmVariant)
			{
				case ElmVariant.OBDLinkMX:
				{
					doOBDLinkMXWiFiConnect(connectOptions, enhancedNetwork, connectSilently);

					break;
				}
				case ElmVariant.Elm327Wifi:
				{
					doWiFiConnect(connectOptions, enhancedNetwork, connectSilently);
					break;
				}
				case ElmVariant.Bluetooth:
				{
					doConnectCore(connectOptions, enhancedNetwork, connectSilently, BDCore.SettingsManager.MandatorySettings.GetConnectionSettings());
					break;
				}
				case ElmVariant.BluetoothLE:
				{
					doConnectCore(connectOptions, enhancedNetwork, connectSilently, BDCore.SettingsManager.MandatorySettings.GetConnectionSettings());
					break;
				}
				default:
				{
					// This code should never be executed.
					System.Diagnostics.Debug.Assert(false);

					doWiFiConnect(connectOptions, enhancedNetwork, connectSilently);
					break;
				}
			}
		}

		private void doWiFiNetworkChangeNotifications(bool enable)
		{
			if (enable == true)
			{
				Reachability.ReachabilityChanged += HandleSSIDChanged;
			}
			else
			{
				Reachability.ReachabilityChanged -= HandleSSIDChanged;
			}
		}

		#endregion

		#region Bluetooth handling Code

		private void connectToBluetoothLeAdapterIfFound()
		{
			doConnect(new ConnectOptions(new NullDialogDisplay())
				{
					ConnectToInterfaceOnly = true
				},
				null, true);
		}

		private void connectToBluetoothAdapterIfFound()
		{
			// Check to see if Bluetooth settings are valid.
			if (Settings.BlueDriver.AutoConnectWithBluetoothEnabled == true)
			{
				doConnect(new ConnectOptions(new NullDialogDisplay())
					{
						ConnectToInterfaceOnly = true
					}, null, true);
			}
		}

		#endregion

		#region Presenter code

		private void WarnUserWhenConnectingtoEnhancedNetwork(IDialogDisplay dialog, 
			EnhancedNetwork selectedEnhancedNetwork,
			Action onContinueConnectingAction)
		{
			// the action list to display...
			IEnumerable<Action> actionEnumeration = new Action[]
			{
				() =>
				{
					WarnUserWhenConnectingtoEnhancedNetworkAboutElevatedSesssion( selectedEnhancedNetwork, onContinueConnectingAction );
				},
				() =>
				{
					// explained harmful side effects so just disconnect...
					// do a disconnect on a background thread since it can take a while... might as well inform the dialog of what is happening anyway...
					CrossPlatformEventManager.CallOnMainThread( () => dialog.Title = Localizations.Current.ScanToolGettingReadyToDisconnect );
					ScanTool.Instance.Disconnect();
				}
			};

			CommonUITasks.DisplayWarningModalActionList( dialog,
				ConvertToUI.EnhancedNetworkConnectionWarning(selectedEnhancedNetwork, ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks),
				actionEnumeration,
				new ViewClosingEventHandler( (object sender, ViewClosingEventArgs e) =>
					CommonUITasks.DisplayWarningModalActionList( this.dialogDisplay, selectedEnhancedNetwork.CommunicationHarmfulSideEffects,
						actionEnumeration, new ViewClosingEventHandler( (object senderTwo, ViewClosingEventArgs eTwo) =>
							// clicking the back button is the same as disconnect...
							CommonUITasks.DisplayWarningModalActionList(this.dialogDisplay, selectedEnhancedNetwork.BackButtonInformation, actionEnumeration ) ) ) ) );
		}

		private void WarnUserWhenConnectingtoEnhancedNetworkAboutElevatedSesssion(EnhancedNetwork selectedEnhancedNetwork,
			Action onContinueConnectingAction)
		{
			if ( selectedEnhancedNetwork.ElevatedSession )
			{
				CommonUITasks.DisplayWarningModalActionList( this.dialogDisplay, selectedEnhancedNetwork.ElevatedSessionWarning,
					new Action[] { onContinueConnectingAction },
					new ViewClosingEventHandler( ( object sender, ViewClosingEventArgs eOne ) =>
					{
						// do nothing... this is already the previously executed warning label SO JUST RETURN.
					} ) );
			}
			else
			{
				onContinueConnectingAction();
			}
		}

		private void DisplayUserMessage(UserMessageEventArgs e)
		{
			// A message with answers is a dialog of its own; the others are added to the connection's messages,
			// which the connection's message dialog shows.
			if (e.Options.Count > 0)
				CommonUITasks.DisplayModalMultipleOptions(this.dialogDisplay, e.Title, e.Message, e.Options.Keys.ToArray());
			else
				this.dialogDisplay.Show(DialogId.ConnectionProgress, AddConnectionMessage(e.Message));
		}

		#endregion
	}
}

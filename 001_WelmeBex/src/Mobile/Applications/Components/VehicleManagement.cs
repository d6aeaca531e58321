/*
 * Handles the iOS side of vehicle management: deleting saved vehicles and detecting which PIDs the
 * connected vehicle supports. Supported-PID detection is two-step. ScanForSupportedEnhancedPids
 * decides whether a scan is needed, and ScanForSupportedEnhancedPidsCore runs it behind a progress
 * dialog. A scan ends by adopting the detected vehicle, by disconnecting and reporting an error,
 * or by asking the user to choose among several candidates. The shared state is
 * ConnectionManager.LowPriorityClient.Vehicle and its SupportTestingComplete flag. The base-class
 * hooks below send exceptions and warnings to dialogs on the main thread.
 */
using System;
using System.Linq;
using WelmeBex.Mobile.Shared;
using WelmeBex.Mobile.Shared.Localization;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications.Components
{
	internal partial class VehicleManagement : VehicleManagementBase
	{
		#region Public Methods

		internal void DeleteVehicle(Vehicle vehicle)
		{
			try {			
				// Looks up the entry by Id, so the instance removed is the one held in Vehicles
				// rather than the argument object.
				vehicle = Vehicles.FirstOrDefault (a => a.Id == vehicle.Id);

				// ok, they selected a vehicle, now delete it
				Vehicles.Remove (vehicle);

				// The whole remaining list is persisted as an array.
				Properties.Settings.Default.PrimaryVehicles = Vehicles.ToArray ();
				Properties.Settings.Default.Save ();
			} finally {
				// Runs in finally, so listeners are notified even when the removal or the save
				// throws.
				NotifyVehiclesChanged ();
			}
		}

		#endregion
		#region Helper Methods

		protected override void HandleException (Exception ex)
		{
			// The exception may come from a background thread, so the message is marshalled to the
			// main thread.
			ViewModel.AppModel.ExecuteOnMainThread (() => ViewModel.ShowExceptionMessage (ex));
		}

		internal void ScanForSupportedEnhancedPids (bool rescan, Action completedCallback = null)
		{
			if (rescan) {
				// A rescan switches to the legacy PID database protocol and resets the vehicle.
				// Clearing SupportTestingComplete stops the core scan from returning early.
				ConnectionManager.LowPriorityClient.ChangeProtocol (new DataLink.ChangeProtocolEventArgs (InterfaceProtocolType.LegacyPidDatabase));

				ConnectionManager.LowPriorityClient.Vehicle.CreateNewForInitialization ();
				ConnectionManager.LowPriorityClient.Vehicle.SupportTestingComplete = false;

				ScanForSupportedEnhancedPidsCore (rescan, completedCallback);
			} else {
				// Without a rescan, an already complete vehicle skips scanning and the callback
				// runs immediately.
				if (ConnectionManager.LowPriorityClient.Vehicle.SupportTestingComplete) {
					// just complete, they already have a complete vehicle
					if (completedCallback != null)
						completedCallback ();
				} else {
					ScanForSupportedEnhancedPidsCore (rescan, completedCallback);
				}
			}
		}

		void ScanForSupportedEnhancedPidsCore (bool rescan, Action completedCallback = null)
		{
			// they saved the vehicle or chose it from a menu, now let's determine which actual PIDs
			// to query
			var supportedPidsDialog = new ActionDialog ();

			supportedPidsDialog.OpenDialog (ViewModel, Mobile_Strings.DialogMessageChecking, null, delegate 
			{
				// The callback closes the dialog first. The same dialog object is still used below
				// for cancel checks and progress messages.
				supportedPidsDialog.DismissWithClickedButtonIndex(0, false);

				// Stops if another scan has already completed. completedCallback is not invoked on
				// this path.
				if (ConnectionManager.LowPriorityClient.Vehicle.SupportTestingComplete)
					return;

				// here we can just scan
				var supportedPids = new SupportedPidsDetection (ConnectionManager.LowPriorityClient, supportedPidsDialog);
				supportedPids.ReceiveProgress += delegate (object sender, ProgressEventArgsEx<SupportedPidsProgress> e) {
					// Cancel is checked on each progress report. Reports with a null message do
					// not change the dialog text.
					if (supportedPidsDialog.Cancel)
						supportedPids.Abort ();
					else if (e.Progress.Message != null)
						supportedPidsDialog.SetMessageAndActivity (supportedPidsDialog, e.Progress.Message);
				};

				// receive the result once the possible vehicles are retrieved
				supportedPids.SupportedPidsDetectionCompleted += delegate {
					supportedPidsDialog.DismissWithClickedButtonIndex (0, false);

					// With zero or one candidate, ReceiveSuccess decides the outcome. With more
					// than one, the user is asked to pick.
					if (supportedPids.PossibleVehicles.Count <= 1) {
						if (supportedPids.ReceiveSuccess) {
							Vehicle = supportedPids.Vehicle;
				
							// The client switches to the detected vehicle's protocol before
							// adopting it. Setting SupportTestingComplete makes later non-rescan
							// calls skip the scan.
							ConnectionManager.LowPriorityClient.ChangeProtocol (new DataLink.ChangeProtocolEventArgs (Vehicle.InterfaceProtocol));
							ConnectionManager.LowPriorityClient.Vehicle = supportedPids.Vehicle;
							ConnectionManager.LowPriorityClient.Vehicle.IsScanning = false;
							ConnectionManager.LowPriorityClient.Vehicle.SupportTestingComplete = true;
			
							if (completedCallback != null)
								completedCallback ();
						} else {
							// On failure the pending view is cleared, the link is disconnected and
							// the error is shown. completedCallback is not called.
							ViewModel.PendingViewController = null;
							ConnectionManager.DataLinkLayer.Disconnect ();

							DispatchOnMainThread (delegate {
								ViewModel.HandleInformationCommand (supportedPids.ErrorMessage, null);});

							// inform them that it didn't work
							ViewModel.AppModel.IsScanning = false;
						}
					} else// let's ask them which car it is 
					{
						DispatchOnMainThread (delegate {
							// completedCallback runs only after the user has resolved the choice
							// of vehicle.
							ViewModel.FixPossibleVehicles (supportedPids.PossibleVehicles, supportedPids.PidsInformation, delegate {
								if (completedCallback != null)
									completedCallback ();});});	
					}
				};

				// initiate the discovery of possible vehicle correctness
				supportedPids.DetectSupportedPids ();
			});
		}

		protected override void OnIsLoadingVehicleDataChanged (EventArgs e)
		{
			InvokeOnMainThread (delegate {
				// The flag stays true while less than MaxLoadingTime has passed since
				// LastLoadingTime. Example: with LastLoadingTime 10000, TickCount 12000 and
				// MaxLoadingTime 5000, 2000 < 5000 gives true.
				IsLoadingVehicleData = ((System.Environment.TickCount - LastLoadingTime) < MaxLoadingTime);});
		}

		protected override void OnEnhancedDiagnosticSupportedPidScanRequired (EventArgs e)
		{
			// Passes false, so a vehicle whose testing is already complete is not rescanned.
			ScanForSupportedEnhancedPids (false);
		}

		protected override void OnIncompatibleDiagnosticDatabaseVersionDetected (IncompatibleDiagnosticDatabaseVersionEventArgs e)
		{
			InvokeOnMainThread (delegate {
				ViewModel.ShowMessageDialog(Mobile_Strings.InvalidDatabaseMessageTitle, Mobile_Strings.InvalidDatabaseMessage);});
		}

		protected override void OnUnableToReadAndDetermineVinDueToUnsafeConditions (EventArgs e)
		{
			InvokeOnMainThread (delegate {
				ViewModel.ShowMessageDialog(Mobile_Strings.UnableToAutoDetectVehicleTitle, Mobile_Strings.UnableToAutoDetectVehicleMessage);});
		}

		#endregion
	}
}

using System.Collections.Generic;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Components.VehicleReporting;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Resources;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The choice of the vehicle's module (ECU) the app asks for its data, and the manufacturer settings that follow
	/// the vehicle selected.
	/// </summary>
	internal static class EnhancedModuleSelector
	{
		/// <summary>
		/// After a vehicle is selected: the scan tool takes up the manufacturer network recorded for it (when one
		/// is); when the user is to pick the ECU (<see cref="ScanTool.ShouldPickECU"/>), the module recorded for the
		/// vehicle is chosen when it answered, else the user is asked over <paramref name="controller"/>.
		/// </summary>
		internal static void UpdateCachedSettingsBasedOnNewVehicleSelection(UIViewController controller)
		{
			EnhancedNetwork recordedNetwork = Vehicle.SelectedVehicle.EnhancedNetwork;
			if (recordedNetwork != null)
				ScanTool.Instance.EnhancedDiagnostics.SelectEnhancedNetwork(recordedNetwork);
			if (!ScanTool.Instance.ShouldPickECU)
				return;

			string recorded = new VehicleDpid().PhysicalModuleAddress;
			int index = ScanTool.Instance.AnsweringEcus.FindIndex(ecu => ecu.ToString() == recorded);
			if (index >= 0)
				choose(index);
			else
				ShowPopupAsk(controller);
		}

		/// <summary>
		/// Asks, over <paramref name="controller"/>, which of the ECUs that answered the app asks for the vehicle's
		/// data (or the automatic choice); the answer is chosen, recorded for the vehicle, the parameters sent
		/// follow it, and the vehicle is reported again. Nothing is asked while no ECU answered.
		/// </summary>
		internal static void ShowPopupAsk(UIViewController controller)
		{
			List<EcuId> ecus = ScanTool.Instance.AnsweringEcus;
			if (ecus.Count == 0)
				return;

			UIAlertController alert = UIAlertController.Create(AppResources.SelectEcuAddressTitle, null, UIAlertControllerStyle.Alert);
			for (int i = 0; i < ecus.Count; i++)
			{
				int index = i;
				alert.AddAction(UIAlertAction.Create(ecus[i].ToString(), UIAlertActionStyle.Default, action => choose(index)));
			}
			alert.AddAction(UIAlertAction.Create(AppResources.AutoDetectButton, UIAlertActionStyle.Default, action => choose(-1)));
			alert.AddAction(UIAlertAction.Create(AppResources.CancelButton, UIAlertActionStyle.Cancel, null));
			controller.PresentViewController(alert, true, null);
		}

		private static void choose(int index)
		{
			Settings.Instance.Vehicle.SelectedPcmIndex = index;
			ScanTool.Instance.CachedPids.UpdateSendSettingsForEnhanced();
			ScanToolOperations.Instance.HandleNewVehicleSelection();
			VehicleReportingHelper.NotifyVehicleBuildChanged(Vehicle.SelectedVehicle);
		}
	}
}

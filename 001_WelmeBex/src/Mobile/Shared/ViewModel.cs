using System;
using System.Collections.Generic;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Shared
{
	/// <summary>
	/// The app's screens as the vehicle management and the vehicle dialogs reach them: their messages, the choice
	/// among possible vehicles, the app's vehicles and its shared state.
	/// </summary>
	internal sealed class ViewModel
	{
		#region Internal properties

		/// <summary>
		/// The app's view model.
		/// </summary>
		internal static ViewModel Instance { get; } = new ViewModel();

		/// <summary>
		/// The app's shared state.
		/// </summary>
		internal AppModel AppModel { get; } = new AppModel();

		/// <summary>
		/// The app's vehicles.
		/// </summary>
		internal VehicleManagement VehicleManager
		{
			get { return VehicleManagement.Instance; }
		}

		/// <summary>
		/// The screen to be shown once the vehicle is known; null when none waits.
		/// </summary>
		internal UIViewController PendingViewController { get; set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// Shows the message under the title, with OK.
		/// </summary>
		internal void ShowMessageDialog(string title, string message)
		{
			DialogHelper.Instance.ShowNotification(title, message, Localizer.S("OK"));
		}

		/// <summary>
		/// Shows what went wrong.
		/// </summary>
		internal void ShowExceptionMessage(Exception ex)
		{
			this.ShowMessageDialog(Localizer.S("Error"), ex.Message);
		}

		/// <summary>
		/// Shows the information, with OK; dismissed (may be null) runs when it is closed.
		/// </summary>
		internal void HandleInformationCommand(string message, Action dismissed)
		{
			UIAlertView alert = new UIAlertView(Localizer.S("Information"), message, null, Localizer.S("OK"));
			if (dismissed != null)
				alert.Dismissed += (sender, e) => dismissed();
			alert.Show();
		}

		/// <summary>
		/// Has the user choose among the possible vehicles; the one chosen becomes the app's vehicle. Chosen after a
		/// detection (which read the parameters each ECU supports, pidsInformation), it is the connection's vehicle,
		/// its support found. completed (may be null) runs once the choice is closed.
		/// </summary>
		internal void FixPossibleVehicles(PossibleVehicles possibleVehicles, Dictionary<EcuId, List<PID>> pidsInformation, Action completed)
		{
			PossibleVehiclesSelector selector = null;
			selector = new PossibleVehiclesSelector(possibleVehicles, () =>
			{
				VehicleWithEnhancedSupportFlag chosen = selector.SelectedVehicleWithEnhancedFlag;
				if (selector.ShouldSetVehicleOnClosing && chosen != null)
				{
					if (pidsInformation != null)
					{
						chosen.Vehicle.SupportTestingComplete = true;
						ConnectionManager.LowPriorityClient.Vehicle = chosen.Vehicle;
					}
					this.VehicleManager.SetVehicleValue(chosen.Vehicle);
				}
				if (completed != null)
					completed();
			});
			AIUtilities.VisibleViewController.PresentViewController(selector, true, null);
		}

		#endregion
	}
}

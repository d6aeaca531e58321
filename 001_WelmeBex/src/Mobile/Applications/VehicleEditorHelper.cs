using System.Collections.Generic;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Shared;
using WelmeBex.Resources;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Opens the vehicle editor: the vehicle the scan tool is connected to, and the saved vehicles.
	/// </summary>
	internal static class VehicleEditorHelper
	{
		#region Internal methods

		/// <summary>
		/// Pushes the vehicle editor onto the navigation stack of the key window.
		/// </summary>
		internal static void StartVehicleEditor()
		{
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigation.PushViewController(new VehicleEditorView(), true);
		}

		#endregion

		#region VehicleEditorView class

		/// <summary>
		/// The vehicle editor: the VIN of the vehicle connected, the saved vehicles (the one the app works with
		/// checked; a swipe deletes one), and the rows that add the connected vehicle and choose among the saved.
		/// </summary>
		internal sealed class VehicleEditorView : DeletableDialogViewController
		{
			public override void ViewWillAppear(bool animated)
			{
				base.ViewWillAppear(animated);
				this.createRoot();
			}

			private void createRoot()
			{
				VehicleManagement vehicles = VehicleManagement.Instance;
				string vin = VehicleManager.DefaultVehicle.VIN;
				Section saved = new Section(Localizer.S("Saved Vehicles"));
				foreach (Vehicle vehicle in vehicles.Vehicles)
					saved.Add(new SavedVehicleElement(vehicle, vehicle == vehicles.Vehicle));
				if (saved.Count == 0)
					saved.Add(new StyledStringElement(Localizer.S("No saved vehicles")));

				this.Root = new RootElement(Localizer.S("Vehicle Editor"))
				{
					new Section(Localizer.S("Vehicle"))
					{
						new StyledStringElement(vin == null ? Localizer.S("No VIN read") : Localizer.S("VIN: {0}", vin))
					},
					saved,
					new Section()
					{
						new StyledStringElement(Localizer.S("Add Vehicle"), this.addVehicle),
						new StyledStringElement(Localizer.S("Choose Vehicle"), this.chooseVehicle)
					}
				};
			}

			/// <summary>
			/// Offers the connected vehicle to be added, with the saved vehicles of its VIN as those it may be.
			/// </summary>
			private void addVehicle()
			{
				Vehicle vehicle = VehicleManager.DefaultVehicle;
				List<VehicleWithEnhancedSupportFlag> matches = VehicleManagement.Instance.Vehicles.Where(v => v.VIN == vehicle.VIN).Select(v => new VehicleWithEnhancedSupportFlag(v)).ToList();
				this.NavigationController.PushViewController(new ManuallyAddVehicleView(vehicle, matches, matches.Count > 1), true);
			}

			private void chooseVehicle()
			{
				PossibleVehicles saved = new PossibleVehicles(Localizer.S("Saved Vehicles"), VehicleManagement.Instance.Vehicles.Select(v => new VehicleWithEnhancedSupportFlag(v)));
				ViewModel.Instance.FixPossibleVehicles(saved, null, this.createRoot);
			}
		}

		/// <summary>
		/// A saved vehicle's row; deleting it deletes the vehicle.
		/// </summary>
		private sealed class SavedVehicleElement : StyledStringElement, IDeletable
		{
			private readonly Vehicle vehicle;

			internal SavedVehicleElement(Vehicle vehicle, bool active) : base(new VehicleWithEnhancedSupportFlag(vehicle).Label)
			{
				this.vehicle = vehicle;
				this.Accessory = active ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
			}

			/// <summary>
			/// A saved vehicle can always be deleted.
			/// </summary>
			public bool CanDelete
			{
				get { return true; }
			}

			/// <summary>
			/// Deletes the vehicle from the saved vehicles.
			/// </summary>
			public bool Delete()
			{
				VehicleManagement.Instance.DeleteVehicle(this.vehicle);
				return true;
			}
		}

		#endregion
	}
}

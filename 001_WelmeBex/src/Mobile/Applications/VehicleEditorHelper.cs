using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Resources;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Opens the vehicle editor: the vehicle the scan tool is connected to.
	/// </summary>
	internal static class VehicleEditorHelper
	{
		#region Internal methods

		/// <summary>
		/// Pushes the vehicle editor onto the navigation stack of the key window.
		/// </summary>
		internal static void StartVehicleEditor()
		{
			string vin = VehicleManager.DefaultVehicle.VIN;
			RootElement root = new RootElement(Localizer.S("Vehicle Editor"))
			{
				new Section(Localizer.S("Vehicle"))
				{
					new StyledStringElement(vin == null ? Localizer.S("No VIN read") : Localizer.S("VIN: {0}", vin))
				}
			};
			BaseDialogViewController editor = new BaseDialogViewController { Root = root };
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigation.PushViewController(editor, true);
		}

		#endregion
	}
}

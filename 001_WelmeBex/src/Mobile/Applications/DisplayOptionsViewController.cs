/*
 * Lists a vehicle system's options and asks whether they match the vehicle; tapping Yes or No
 * raises the closing event with true or false, then dismisses the screen. The options are read
 * when the view loads, not when the controller is made.
 */
using MonoTouch.Dialog;
using WelmeBex.Resources;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Shows the options of the vehicle's systems and asks whether they match the vehicle: Yes closes with
	/// the result true, No with false.
	/// </summary>
	internal sealed class DisplayOptionsViewController : BaseDialogViewController
	{
		#region Private fields

		private readonly VehicleSystem vehicleSystem;

		#endregion

		#region Initialization

		internal DisplayOptionsViewController(VehicleSystem vehicleSystem)
		{
			this.vehicleSystem = vehicleSystem;
		}

		#endregion

		#region UIViewController overrides

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			Section options = new Section(Localizer.S("Vehicle Options"));
			foreach (string option in this.vehicleSystem.Options)
				options.Add(new StyledStringElement(option));
			Section answer = new Section(Localizer.S("Do these options match your vehicle?"))
			{
				new StyledStringElement(Localizer.S("Yes"), () => this.close(true)),
				new StyledStringElement(Localizer.S("No"), () => this.close(false))
			};
			// The options section comes first and the question second, both under the one title.
			Root = new RootElement(Localizer.S("Vehicle Options")) { options, answer };
		}

		#endregion

		#region Private methods

		private void close(bool result)
		{
			// The answer is handed on through the closing event before the screen is dismissed.
			OnViewClosing(new ViewClosingEventArgs { Result = result });
			DismissViewController(true, null);
		}

		#endregion
	}
}

using System;
using System.Linq;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Shared;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.OBD2;

#if __UNIFIED__
using UIKit;
#else
using MonoTouch.UIKit;
#endif


namespace WelmeBex.Mobile.Applications
{
	public partial class PossibleVehiclesSelector : UIButtonDialogViewController
	{
		#region Public Properties

		public VehicleWithEnhancedSupportFlag SelectedVehicleWithEnhancedFlag
		{
			get;
			private set;
		}

		public bool ShouldSetVehicleOnClosing
		{
			get;
			private set;
		}

		#endregion
		#region Private Methods

		void CreateRoot()
		{
			Root = new RootElement (Vehicle.ClassName, new RadioGroup (-1))
			{
				new Section("Select (Ø) if none fit")
				{
					Vehicle.Select (s => 
						new RadioElement (s.Label)).ToArray()
				},
			};

			OkButton.TouchUpInside += HandleOkButtonTouchUpInside;
			OkButton.Hidden = false;

		}

		void HandleOkButtonTouchUpInside (object sender, EventArgs e)
		{
			int index = Root.RadioSelected;
			SelectedVehicleWithEnhancedFlag = (index == -1 ? null : Vehicle [index]);
			ShouldSetVehicleOnClosing = true;
			DismissViewController (true, null);
		}

		void HandleVehicleButtonTouchUpInside (object sender, EventArgs e)
		{
			UIAlertView alert;
			alert = new UIAlertView ("Help Document", "To get more help on your License Key would you like to open your browser? Clicking OK will take you to the DorsaRio Help.", null, "OK", new string[]{"Cancel"});
			
			alert.Show ();
		}

		#endregion

	}
}

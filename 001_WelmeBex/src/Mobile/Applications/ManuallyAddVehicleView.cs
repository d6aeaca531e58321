using System;
using System.Linq;
using System.Collections.Generic;

#if __UNIFIED__
using UIKit;
using Foundation;
#else
using MonoTouch.UIKit;
using MonoTouch.Foundation;
#endif

using MonoTouch.Dialog;
using WelmeBex.Mobile.Shared;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	public class ManuallyAddVehicleView : UIButtonDialogViewController
	{
		public bool HasMultipleVinMatches { get; private set; }
		public List<VehicleWithEnhancedSupportFlag> PossibleVehicles { get; private set; }

		#region Public Method

		/// <summary>
		/// The screen that adds vehicle, offering the possible vehicles it may be; hasMultipleVinMatches tells
		/// whether several of them have its VIN.
		/// </summary>
		public ManuallyAddVehicleView(Vehicle vehicle, List<VehicleWithEnhancedSupportFlag> possibleVehicles, bool hasMultipleVinMatches)
		{
			this.Vehicle = vehicle;
			this.PossibleVehicles = possibleVehicles;
			this.HasMultipleVinMatches = hasMultipleVinMatches;
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			CommunicationButton.Hidden = true;

			Root = new RootElement("Add Vehicle", new RadioGroup(-1))
			{
			    new Section()
			    {
			        new StringElement("Make", Vehicle.Make),
			        new StringElement("Model", Vehicle.BaseModel),
			        new StringElement("Year", Vehicle.Year.ToString()),
			    },

				new Section("Select (Ø) if none fit")
				{
					PossibleVehicles.Select(s => 
	                    new RadioElement(s.Label)).ToArray()
				},

				new Section()
				{
					new RootElement("User's Manual")
					{
						new Section()
						{
							new StringElement("Communication isn't possible after connecting?")
						},
						new Section()
						{
							new HtmlElement ("Yes", PidCommunicationError.NotCurrentlyConnected.ExplanationUrl),
							new HtmlElement ("No", PidCommunicationError.NoValidPidResponse.ExplanationUrl),
						}
					}
				}
			};

			this.AddVehicleButton.TouchUpInside += AddVehicleButton_TouchUpInside;
			this.CancelButton.TouchUpInside += CancelButton_TouchUpInside;
		}

		#endregion
		#region Properties

		public Vehicle Vehicle
		{
			get;
			private set;
		}

		#endregion
		#region Private Methods

		void closeThisViewController()
		{
			// don't await this, just call it - they are just little animations that need to be played
		    ViewModel.AppModel.ExecuteOnMainThread(() => 
			{
				if (this.NavigationController != null)
					this.NavigationController.PopViewController(true);
				else
					this.DismissViewController(true, null);
			}, 300);
		}

		void createRoot()
		{
			
		}

		void AddVehicleButton_TouchUpInside (object sender, EventArgs e)
		{
		    var index = Root.RadioSelected;

		    Vehicle.SetEnhancedSupport((index >= 0 && !HasMultipleVinMatches && PossibleVehicles[index].EnhancedSupport) || 
				(PossibleVehicles.Count == 1 && ViewModel.AppModel.DatabaseManager.IsVehicleEnhancedSupported(Vehicle) == EnhancedSupportLevel.Supported));
		    
		    // set the vehicle first, and see if they have enhanced support - only do this if we have 
		    // multiple vehicles and the vehicle manager is selecting the correct ECUs
		    if (PossibleVehicles.Count > 1 && ViewModel.AppModel.DatabaseManager.IsVehicleEnhancedSupported(Vehicle) == EnhancedSupportLevel.Supported)
		    {
		        var service = ViewModel.VehicleManager;
		        EventHandler vehicleValueChanged = (o, ed) => 
			       {
		               ViewModel.AppModel.ExecuteOnMainThread(() => 
				      {
						var finalizedVehicle = service.Vehicle;

						// if they don't have enhanced support, just inform them
						if (finalizedVehicle != null && !finalizedVehicle.EnhancedSupport)
						{
							ViewModel.ShowMessageDialog(VehicleWithEnhancedSupportFlag.NoSupportCheckMessageTitle, VehicleWithEnhancedSupportFlag.NoSupportCheckMessage);
						}
				      });
		           };
		            
		        service.VehicleValueChanged += vehicleValueChanged;
		        service.SetVehicleValue(Vehicle);
		        service.VehicleValueChanged -= vehicleValueChanged;
		    }
		    else
		        ViewModel.VehicleManager.SetVehicleValue(Vehicle);

		    closeThisViewController();
		}

		void CancelButton_TouchUpInside (object sender, EventArgs e)
		{
			closeThisViewController ();
		}

		#endregion
	}
}

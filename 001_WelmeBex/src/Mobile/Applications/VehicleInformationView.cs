/*
 * Reads vehicle information through the scan tool on a background task and shows it as one section
 * of VIN, calibration IDs and calibration verification numbers. A read starts each time the view
 * appears. A progress overlay follows the reader's status messages, and every UI change is sent to
 * the main thread. The overlay is dismissed when the read ends, fails or the view goes away, and a
 * failure is shown in an error alert with the exception text.
 */
using System;
using System.Timers;
using System.Threading.Tasks;
using BigTed;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using UIKit;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
    public class VehicleInformationView : ScanToolConnectionDialogViewController
    {
        #region UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            Root = new RootElement("Vehicle Information");
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            ReadData();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            BTProgressHUD.Dismiss();
        }

        #endregion

        void displayVehicleInformation (Service09Results service09Results)
		{
			// Clear the table
			Root.Clear();
			
			var sectionVehicleInformation = new Section("Vehicle Information");
            var vinElement = new ToggleableStyledStringElement("VIN", service09Results.VIN, UITableViewCellStyle.Value1);
            // The VIN value may be hidden, following the app-wide HideVIN flag; the rows alternate
            // the odd and even backgrounds.
            vinElement.HideValue = UIHelper.HideVIN;
            
            vinElement.BackgroundColor = this.OddColor;
            sectionVehicleInformation.Add(vinElement);

            var calibrationIdElement = new ToggleableStyledStringElement("Calibration ID", service09Results.CalibrationIDs, UITableViewCellStyle.Value1);
            calibrationIdElement.BackgroundColor = this.EvenColor;
            sectionVehicleInformation.Add(calibrationIdElement);
            
            var calibrationVerificationElement = new StyledStringElement("Calibration Verification #", service09Results.CalibrationVerificationNumbers, UITableViewCellStyle.Value1);
            calibrationVerificationElement.BackgroundColor = this.OddColor;
            sectionVehicleInformation.Add(calibrationVerificationElement);
			
			Root.Add(sectionVehicleInformation);
		}
		
		protected override void ReadData ()
		{
			// Runs off the main thread so the blocking read does not freeze the UI; the call
			// returns before any data is read.
			Task.Run(() => ReadDataCore());
		}

        void ReadDataCore()
        {
            try
            {
                InvokeOnMainThread(() => BTProgressHUD.ShowContinuousProgress("OBD Scan Tool Commands...", ProgressHUD.MaskType.Black));
                
                // The callback turns each status the reader reports into the overlay's text.
                var vehicleInformationReader = new VehicleInformationReader(this.ObdConnection, this.protocol, (status) =>
                                                                            {
                    InvokeOnMainThread(() => BTProgressHUD.ShowContinuousProgress(status, ProgressHUD.MaskType.Black));
                });
                
                var service09Results = vehicleInformationReader.ReadData();

                InvokeOnMainThread(() => displayVehicleInformation(service09Results));
            }
            catch (Exception ex)
            {
                InvokeOnMainThread(() => OnShowFatalError("Error encountered while trying to read vehicle information. Ex=" + ex.ToString()));
            }
            finally
            {
                // Placed in finally, so the overlay goes away on success and on error alike.
                InvokeOnMainThread(() => BTProgressHUD.Dismiss());
            }
        }

        #region Handlers

        void HandleRefreshButtonClicked (object sender, EventArgs e)
		{
			RefreshData(); 
        }

		#endregion
    }
}

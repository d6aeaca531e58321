using CoreMotion;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Calibrates the device's sensors for the dashboard's dials and gauges: Calibrate keeps the device's present
	/// attitude (pitch and roll) as the level the sensor gauges measure from.
	/// </summary>
	internal class CalibrationViewController : DialogViewController
	{
		private readonly bool showDoneButton;

		/// <summary>
		/// The screen, with a Done button that closes it when shown over another.
		/// </summary>
		internal CalibrationViewController(bool showDoneButton) : base(null, true)
		{
			this.showDoneButton = showDoneButton;
			this.Root = new RootElement("Calibrate Device")
			{
				new Section("Dial/Gauges", "Hold the device as it sits in the vehicle, then tap Calibrate.")
				{
					new StyledStringElement("Calibrate", this.calibrate),
				},
			};
		}

		/// <summary>
		/// Shows the screen over the controller's.
		/// </summary>
		internal void Show(UIViewController controller)
		{
			if (this.showDoneButton)
				this.NavigationItem.RightBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Done, (sender, e) => this.DismissViewController(true, null));
			controller.PresentViewController(new UINavigationController(this), true, null);
		}

		private void calibrate()
		{
			CMMotionManager motionManager = new CMMotionManager();
			if (!motionManager.DeviceMotionAvailable)
			{
				UIAlertController alert = UIAlertController.Create("Calibrate Device", "This device has no motion sensors to calibrate.", UIAlertControllerStyle.Alert);
				alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Cancel, null));
				this.PresentViewController(alert, true, null);
				return;
			}
			motionManager.StartDeviceMotionUpdates();
			CMDeviceMotion motion = motionManager.DeviceMotion;
			motionManager.StopDeviceMotionUpdates();
			if (motion != null)
				Preferences.Current.SetSensorLevel(motion.Attitude.Pitch, motion.Attitude.Roll);
		}
	}
}

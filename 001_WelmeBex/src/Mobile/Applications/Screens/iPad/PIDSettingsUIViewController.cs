using MonoTouch.Dialog;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Screens.iPad
{
	/// <summary>
	/// The settings of an item that can be logged, under its name: its units and, for a parameter, its request and
	/// whether the scan tool asks the vehicle for it. Its <see cref="BaseDialogViewController.ViewClosing"/> is
	/// raised as it goes off screen.
	/// </summary>
	public class PIDSettingsUIViewController : BaseDialogViewController
	{
		#region Initialization

		/// <summary>
		/// The screen of the item.
		/// </summary>
		public PIDSettingsUIViewController(LoggableItem item)
			: base(new RootElement(item.Name))
		{
			Section settings = new Section { new StyledStringElement("Units", item.Units) };
			PID pid = item.PID;
			if (pid != null)
			{
				settings.Add(new StyledStringElement("PID", pid.PidCode));
				settings.Add(new StyledStringElement("Sent", pid.IsSent ? "Yes" : "No"));
			}
			this.Root.Add(settings);
		}

		#endregion

		#region UIViewController

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
			this.NotifyViewClosing();
		}

		#endregion
	}
}

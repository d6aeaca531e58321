using System;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The menu of the acceleration timer's window: the button of the acceleration timer itself and the button that
	/// lists the acceleration times kept (<see cref="AccelRepository"/>) on the navigation controller.
	/// </summary>
	public sealed class MainWindowMenu
	{
		private readonly UINavigationController navigationController;

		/// <summary>
		/// The menu of a window shown in the navigation controller.
		/// </summary>
		public MainWindowMenu(UINavigationController navigationController)
		{
			this.navigationController = navigationController;
			this.AccelerationButton = new UIButton(UIButtonType.RoundedRect);
			this.AccelerationButton.SetTitle("Acceleration", UIControlState.Normal);
			this.AccelerationTimesButton = new UIButton(UIButtonType.RoundedRect);
			this.AccelerationTimesButton.SetTitle("Times", UIControlState.Normal);
			this.AccelerationTimesButton.TouchUpInside += this.AccelerationTimesButton_TouchUpInside;
		}

		/// <summary>
		/// The button of the acceleration timer (the window that shows the menu).
		/// </summary>
		public UIButton AccelerationButton { get; }

		/// <summary>
		/// The button that lists the acceleration times.
		/// </summary>
		public UIButton AccelerationTimesButton { get; }

		/// <summary>
		/// Lists the acceleration times kept, the newest first: seconds and day.
		/// </summary>
		public void AccelerationTimesButton_TouchUpInside(object sender, EventArgs e)
		{
			Section times = new Section();
			times.AddAll(OBDSession.UnitOfWork.AccelRepository.GetAccelTimes().Select(t => (Element)new StyledStringElement(t.Time + " s", t.Date)));
			this.navigationController.PushViewController(new DialogViewController(new RootElement("Acceleration Times") { times }, true), true);
		}
	}
}

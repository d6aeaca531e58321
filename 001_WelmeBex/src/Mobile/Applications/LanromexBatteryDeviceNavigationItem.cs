using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The navigation bar of a screen shown over the others: its title and a close "X" on the right that
	/// takes the screen shown over the others away.
	/// </summary>
	internal sealed class LanromexBatteryDeviceNavigationItem : UINavigationItem
	{
		#region Initialization

		/// <summary>
		/// A bar with the given title and the close "X".
		/// </summary>
		internal LanromexBatteryDeviceNavigationItem(string title) : base(title)
		{
			RightBarButtonItems = new[] { new UIBarButtonItem("X", UIBarButtonItemStyle.Plain, (sender, e) => close()) };
		}

		#endregion

		#region Private methods

		private static void close()
		{
			UIViewController presenting = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (presenting.PresentedViewController != null && presenting.PresentedViewController.PresentedViewController != null)
				presenting = presenting.PresentedViewController;
			presenting.DismissViewController(true, null);
		}

		#endregion
	}
}

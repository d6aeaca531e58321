using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's menu at the side of the screens: the home screen at the root of the navigation.
	/// </summary>
	public class SidebarController
	{
		/// <summary>
		/// A screen's menu button: goes back to the menu.
		/// </summary>
		public void OnMenuButtonClicked(object sender, EventArgs e)
		{
			AppDelegate.NavigationController.PopToRootViewController(true);
		}
	}
}

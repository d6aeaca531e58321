using UIKit;

namespace WelmeBex.Mobile.Applications
{
	internal partial class PerformanceViewController
	{
		/// <summary>
		/// Gives the navigation bar its default colours: those it had when the screen first appeared.
		/// </summary>
		private void setDefaultNavigationBarColors()
		{
			UINavigationBar navigationBar = NavigationController.NavigationBar;
			if (defaultNavigationBarBarTintColor == null)
			{
				defaultNavigationBarBarTintColor = navigationBar.BarTintColor;
				defaultNavigationBarTintColor = navigationBar.TintColor;
			}
			navigationBar.BarTintColor = defaultNavigationBarBarTintColor;
			navigationBar.TintColor = defaultNavigationBarTintColor;
		}
	}
}

using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Where the app's user interface stands now.
	/// </summary>
	internal static class AIUtilities
	{
		/// <summary>
		/// The controller on top of the key window: the last one presented over its root controller, which is where
		/// an alert can be presented.
		/// </summary>
		internal static UIViewController VisibleViewController
		{
			get
			{
				UIViewController visible = UIApplication.SharedApplication.KeyWindow.RootViewController;
				while (visible.PresentedViewController != null)
					visible = visible.PresentedViewController;
				return visible;
			}
		}
	}
}

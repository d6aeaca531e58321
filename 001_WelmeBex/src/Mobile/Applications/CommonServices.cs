using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Services the screens share.
	/// </summary>
	internal static class CommonServices
	{
		/// <summary>
		/// Closes the screen presented on top of the key window.
		/// </summary>
		internal static void DismissViewController(bool animated)
		{
			UIViewController top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
			{
				top = top.PresentedViewController;
			}
			top.DismissViewController(animated, null);
		}
	}
}

using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// How the app's screens open other screens and restyle their bar buttons.
	/// </summary>
	public static class ViewControllerExtensions
	{
		/// <summary>
		/// Opens the screen under the title from parent: presented in a navigation bar of its own
		/// with a Done button that closes it (PresentModal), or pushed on the parent's navigation stack (Push).
		/// </summary>
		public static void PresentOrPushViewController(this UIViewController viewController, string title, UIViewController parent, PresentationOption option)
		{
			viewController.Title = title;
			if (option == PresentationOption.PresentModal)
			{
				viewController.NavigationItem.RightBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Done, delegate { viewController.DismissViewController(true, null); });
				parent.PresentViewController(new UINavigationController(viewController), true, null);
			}
			else
			{
				parent.NavigationController.PushViewController(viewController, true);
			}
		}

		/// <summary>
		/// Gives the bar button the app's plain style again (after the sheet it opened closes).
		/// </summary>
		public static void SetNewStyle(this UIBarButtonItem item)
		{
			item.Style = UIBarButtonItemStyle.Plain;
		}
	}
}

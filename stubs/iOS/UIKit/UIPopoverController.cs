// Stand-in of iOS's UIKit.UIPopoverController (host): shows a controller in a popover over the screen.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// Shows a controller in a popover. The host has no popovers: the controller is presented as a
	/// form sheet over the key window's top screen (the screen below stays shown), and `back`
	/// closes it.
	/// </summary>
	public class UIPopoverController : Foundation.NSObject
	{
		/// <summary>
		/// The popover of a controller.
		/// </summary>
		public UIPopoverController(UIViewController contentViewController)
		{
			ContentViewController = contentViewController;
		}

		/// <summary>
		/// The controller shown.
		/// </summary>
		public UIViewController ContentViewController { get; private set; }

		/// <summary>
		/// Shows the popover pointing at a rectangle of a view.
		/// </summary>
		public void PresentFromRect(CGRect rect, UIView view, UIPopoverArrowDirection arrowDirections, bool animated)
		{
			UIViewController top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
			{
				top = top.PresentedViewController;
			}
			ContentViewController.ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
			top.PresentViewController(ContentViewController, animated, null);
		}
	}
}

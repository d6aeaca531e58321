// Stand-in of iOS's UIKit.UIPopoverController (host): shows a controller in a popover over the screen.
using System.Runtime.CompilerServices;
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
		static readonly ConditionalWeakTable<UIViewController, UIPopoverController> shown = new ConditionalWeakTable<UIViewController, UIPopoverController>();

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
			shown.AddOrUpdate(ContentViewController, this);
			top.PresentViewController(ContentViewController, animated, null);
		}

		/// <summary>
		/// Whether the controller was shown in a popover, which a touch outside it closes.
		/// </summary>
		internal static bool Shows(UIViewController controller)
		{
			UIPopoverController popover;
			return shown.TryGetValue(controller, out popover);
		}
	}
}

using UIKit;

namespace WelmeBex.Shared.SensorDashboard
{
	/// <summary>
	/// A popover on a white background: the controller's view over the background image, shown over the screen.
	/// </summary>
	internal sealed class WhitePopover : UIPopoverController
	{
		/// <summary>
		/// The popover of the controller.
		/// </summary>
		internal WhitePopover(UIViewController viewController)
			: base(viewController)
		{
		}

		/// <summary>
		/// The image behind the controller's view.
		/// </summary>
		internal UIImage Background { get; set; }

		/// <summary>
		/// Shows the popover over the key window: the controller's view on white, the background image behind it.
		/// </summary>
		internal void Show()
		{
			UIView view = this.ContentViewController.View;
			view.BackgroundColor = UIColor.White;
			UIImageView background = new UIImageView(this.Background) { Frame = view.Bounds };
			view.AddSubview(background);
			view.SendSubviewToBack(background);
			UIWindow window = UIApplication.SharedApplication.KeyWindow;
			this.PresentFromRect(window.Bounds, window, UIPopoverArrowDirection.Up, true);
		}
	}
}

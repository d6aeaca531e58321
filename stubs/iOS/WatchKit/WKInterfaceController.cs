// Stand-in of watchOS's WatchKit.WKInterfaceController (host): a watch screen made from the storyboard.
using Foundation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// A watch screen: the storyboard creates it with its interface objects, connects its outlets and actions, and
	/// calls Awake with the context it is given; WillActivate as it comes on screen and DidDeactivate as it
	/// leaves. The host shows it as a screen (Screen) of the watch's navigation stack.
	/// </summary>
	public class WKInterfaceController : NSObject
	{
		/// <summary>
		/// Creates the controller; the storyboard gives it its screen.
		/// </summary>
		public WKInterfaceController()
		{
			Screen = new InterfaceScreen(this);
		}

		/// <summary>
		/// What the host shows: the screen's title and its interface objects' views, in the storyboard's order.
		/// </summary>
		internal UIViewController Screen { get; private set; }

		/// <summary>
		/// The storyboard the controller was made from.
		/// </summary>
		internal WKStoryboard Storyboard { get; set; }

		/// <summary>
		/// The controller is made; context is what the screen that opened it gave (null for the first screen).
		/// </summary>
		public virtual void Awake(NSObject context)
		{
		}

		/// <summary>
		/// The screen is about to be shown.
		/// </summary>
		public virtual void WillActivate()
		{
		}

		/// <summary>
		/// The screen is no longer shown.
		/// </summary>
		public virtual void DidDeactivate()
		{
		}

		/// <summary>
		/// Shows the storyboard's controller with the identifier name on top of this one, made with the context.
		/// </summary>
		public void PushController(string name, NSObject context)
		{
			WKInterfaceController controller = Storyboard.InstantiateController(name, context);
			Screen.NavigationController.PushViewController(controller.Screen, true);
		}

		/// <summary>
		/// The screen of a controller as the host shows it.
		/// </summary>
		sealed class InterfaceScreen : UIViewController
		{
			readonly WKInterfaceController controller;

			internal InterfaceScreen(WKInterfaceController controller)
			{
				this.controller = controller;
			}

			public override void ViewWillAppear(bool animated)
			{
				base.ViewWillAppear(animated);
				controller.WillActivate();
			}

			public override void ViewDidDisappear(bool animated)
			{
				base.ViewDidDisappear(animated);
				controller.DidDeactivate();
			}
		}
	}
}

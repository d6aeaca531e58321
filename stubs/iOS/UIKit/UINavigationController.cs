// Stand-in of iOS's UIKit.UINavigationController (host): a stack of controllers with a navigation bar and toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A stack of controllers; the top one is on screen under the navigation bar.
	/// </summary>
	public class UINavigationController : UIViewController
	{
		readonly List<UIViewController> stack = new List<UIViewController>();
		UINavigationBar navigationBar;
		UIToolbar toolbar;

		/// <summary>
		/// Creates an empty navigation controller.
		/// </summary>
		public UINavigationController()
		{
		}

		/// <summary>
		/// Creates the navigation controller with its first controller.
		/// </summary>
		public UINavigationController(UIViewController rootViewController)
		{
			SetViewControllers(new UIViewController[] { rootViewController }, false);
		}

		/// <summary>
		/// The bar at the top, 44 points under the status bar.
		/// </summary>
		public UINavigationBar NavigationBar
		{
			get { return navigationBar ?? (navigationBar = new UINavigationBar(new CGRect(0, 20, UIScreen.MainScreen.Bounds.Width, 44))); }
		}

		/// <summary>
		/// The toolbar at the bottom, 44 points high.
		/// </summary>
		public UIToolbar Toolbar
		{
			get
			{
				if (toolbar == null)
				{
					CGRect screen = UIScreen.MainScreen.Bounds;
					toolbar = new UIToolbar(new CGRect(0, screen.Height - 44, screen.Width, 44));
				}
				return toolbar;
			}
		}

		/// <summary>
		/// Whether the toolbar is hidden; true until set, as on iOS. The host prints the top controller's toolbar
		/// items whatever it says.
		/// </summary>
		public bool ToolbarHidden { get; set; } = true;

		/// <summary>
		/// Whether the navigation bar is hidden.
		/// </summary>
		internal bool NavigationBarHidden { get; private set; }

		/// <summary>
		/// Shows or hides the navigation bar.
		/// </summary>
		public void SetNavigationBarHidden(bool hidden, bool animated)
		{
			NavigationBarHidden = hidden;
		}

		/// <summary>
		/// The stack, root first.
		/// </summary>
		public UIViewController[] ViewControllers
		{
			get { return stack.ToArray(); }
			set { SetViewControllers(value, false); }
		}

		/// <summary>
		/// The controller on top of the stack.
		/// </summary>
		public UIViewController TopViewController
		{
			get { return stack.Count == 0 ? null : stack[stack.Count - 1]; }
		}

		/// <summary>
		/// The controller on screen: what the top one presents, else the top one.
		/// </summary>
		public UIViewController VisibleViewController
		{
			get { return PresentedViewController ?? TopViewController; }
		}

		/// <summary>
		/// Replaces the stack. When the top changes on screen, the old top disappears and the new
		/// one appears.
		/// </summary>
		public void SetViewControllers(UIViewController[] controllers, bool animated)
		{
			UIViewController oldTop = TopViewController;
			UIViewController[] kept = (controllers ?? new UIViewController[0]).Where(c => c != null).ToArray();
			foreach (UIViewController controller in stack)
			{
				if (!kept.Contains(controller))
				{
					controller.ParentViewController = null;
				}
			}
			stack.Clear();
			foreach (UIViewController controller in kept)
			{
				controller.ParentViewController = this;
				stack.Add(controller);
			}
			UIViewController newTop = TopViewController;
			if (IsAppeared && oldTop != newTop)
			{
				if (oldTop != null)
				{
					oldTop.Disappear(animated);
				}
				if (newTop != null)
				{
					newTop.Appear(animated);
				}
			}
		}

		/// <summary>
		/// Puts a controller on top of the stack. As on iOS, pushing one already in the stack
		/// fails.
		/// </summary>
		public void PushViewController(UIViewController viewController, bool animated)
		{
			if (viewController == null)
			{
				throw new ArgumentNullException("viewController");
			}
			if (stack.Contains(viewController))
			{
				throw new InvalidOperationException("Pushing the same view controller instance (" + viewController.GetType().Name + ") more than once is not supported.");
			}
			List<UIViewController> controllers = new List<UIViewController>(stack);
			controllers.Add(viewController);
			SetViewControllers(controllers.ToArray(), animated);
		}

		/// <summary>
		/// Takes the top controller off the stack and returns it; the root stays.
		/// </summary>
		public UIViewController PopViewController(bool animated)
		{
			if (stack.Count < 2)
			{
				return null;
			}
			UIViewController popped = TopViewController;
			SetViewControllers(stack.Take(stack.Count - 1).ToArray(), animated);
			return popped;
		}

		/// <summary>
		/// Takes the controllers above the given one off the stack and returns them.
		/// </summary>
		public UIViewController[] PopToViewController(UIViewController viewController, bool animated)
		{
			int index = stack.IndexOf(viewController);
			UIViewController[] popped = stack.Skip(index + 1).ToArray();
			SetViewControllers(stack.Take(index + 1).ToArray(), animated);
			return popped;
		}

		/// <summary>
		/// Takes every controller but the root off the stack and returns them.
		/// </summary>
		public UIViewController[] PopToRootViewController(bool animated)
		{
			if (stack.Count < 2)
			{
				return new UIViewController[0];
			}
			UIViewController[] popped = stack.Skip(1).ToArray();
			SetViewControllers(new UIViewController[] { stack[0] }, animated);
			return popped;
		}

		/// <summary>
		/// The top controller is on screen with the navigation controller.
		/// </summary>
		internal override IEnumerable<UIViewController> VisibleChildren
		{
			get
			{
				UIViewController top = TopViewController;
				return top == null ? new UIViewController[0] : new UIViewController[] { top };
			}
		}
	}
}

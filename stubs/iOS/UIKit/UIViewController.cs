// Stand-in of iOS's UIKit.UIViewController (host): a screen's controller, with its view, lifecycle and presentation.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Manages a view. The view is made on first use of View (LoadView, then ViewDidLoad); being
	/// shown, pushed or presented calls the appear methods, and being covered or removed the
	/// disappear methods.
	/// </summary>
	public class UIViewController : NSObject
	{
		UIView view;
		UINavigationItem navigationItem;
		UIViewController presented;
		UIViewController presenting;
		bool coveredByPresentation;

		/// <summary>
		/// Creates the controller.
		/// </summary>
		public UIViewController()
		{
			ModalPresentationStyle = UIModalPresentationStyle.Automatic;
		}

		/// <summary>
		/// Creates the controller whose view would come from a nib (the stand-in has none, so the
		/// view is made by LoadView).
		/// </summary>
		public UIViewController(string nibName, NSBundle bundle) : this()
		{
		}

		/// <summary>
		/// Creates the controller for an existing native handle.
		/// </summary>
		public UIViewController(IntPtr handle) : base(handle)
		{
			ModalPresentationStyle = UIModalPresentationStyle.Automatic;
		}

		#region View

		/// <summary>
		/// The controller's view, made on first use: LoadView, then ViewDidLoad.
		/// </summary>
		public UIView View
		{
			get
			{
				if (view == null)
				{
					LoadView();
					if (view == null)
					{
						view = new UIView(UIScreen.MainScreen.Bounds);
					}
					ViewDidLoad();
				}
				return view;
			}
			set { view = value; }
		}

		/// <summary>
		/// Whether the view has been made.
		/// </summary>
		public bool IsViewLoaded
		{
			get { return view != null; }
		}

		/// <summary>
		/// Makes the view: a plain view the size of the screen.
		/// </summary>
		public virtual void LoadView()
		{
			View = new UIView(UIScreen.MainScreen.Bounds);
		}

		/// <summary>
		/// Adds a view to the controller's view.
		/// </summary>
		public void Add(UIView view)
		{
			View.AddSubview(view);
		}

		/// <summary>
		/// The height covered by the bars at the top (the stand-in lays nothing out: zero).
		/// </summary>
		public IUILayoutSupport TopLayoutGuide
		{
			get { return new LayoutSupport(); }
		}

		/// <summary>
		/// The height covered by the bars at the bottom (zero, as above).
		/// </summary>
		public IUILayoutSupport BottomLayoutGuide
		{
			get { return new LayoutSupport(); }
		}

		/// <summary>
		/// Whether the view goes under the status bar.
		/// </summary>
		public bool WantsFullScreenLayout { get; set; }

		/// <summary>
		/// The edges the view extends under the bars.
		/// </summary>
		public UIRectEdge EdgesForExtendedLayout { get; set; }

		/// <summary>
		/// The size the controller would like when presented in a sheet.
		/// </summary>
		public CGSize PreferredContentSize { get; set; }

		#endregion

		#region Lifecycle

		/// <summary>
		/// Called once the view has been made.
		/// </summary>
		public virtual void ViewDidLoad()
		{
		}

		/// <summary>
		/// Called before the view comes on screen.
		/// </summary>
		public virtual void ViewWillAppear(bool animated)
		{
		}

		/// <summary>
		/// Called once the view is on screen.
		/// </summary>
		public virtual void ViewDidAppear(bool animated)
		{
		}

		/// <summary>
		/// Called before the view leaves the screen.
		/// </summary>
		public virtual void ViewWillDisappear(bool animated)
		{
		}

		/// <summary>
		/// Called once the view has left the screen.
		/// </summary>
		public virtual void ViewDidDisappear(bool animated)
		{
		}

		/// <summary>
		/// Called before the view lays out its subviews.
		/// </summary>
		public virtual void ViewWillLayoutSubviews()
		{
		}

		/// <summary>
		/// Called when memory runs low (never, in the stand-in).
		/// </summary>
		public virtual void DidReceiveMemoryWarning()
		{
		}

		/// <summary>
		/// Called before the interface rotates (the stand-in does not rotate).
		/// </summary>
		public virtual void WillRotate(UIInterfaceOrientation toInterfaceOrientation, double duration)
		{
		}

		/// <summary>
		/// Called after the interface rotated (the stand-in does not rotate).
		/// </summary>
		public virtual void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
		{
		}

		/// <summary>
		/// Called before the view changes size (the stand-in does not resize).
		/// </summary>
		public virtual void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
		{
		}

		/// <summary>
		/// Whether the controller is on screen (between the appear and disappear calls).
		/// </summary>
		internal bool IsAppeared { get; private set; }

		/// <summary>
		/// The child controllers on screen with this one.
		/// </summary>
		internal virtual IEnumerable<UIViewController> VisibleChildren
		{
			get { return new UIViewController[0]; }
		}

		/// <summary>
		/// Brings the controller and its visible children on screen: ViewWillAppear, a layout
		/// pass, ViewDidAppear.
		/// </summary>
		internal void Appear(bool animated)
		{
			if (IsAppeared)
			{
				return;
			}
			UIView loaded = View;
			ViewWillAppear(animated);
			IsAppeared = true;
			foreach (UIViewController child in VisibleChildren)
			{
				child.Appear(animated);
			}
			ViewWillLayoutSubviews();
			loaded.LayoutTree();
			ViewDidAppear(animated);
		}

		/// <summary>
		/// Takes the controller and its visible children off screen: ViewWillDisappear, then
		/// ViewDidDisappear.
		/// </summary>
		internal void Disappear(bool animated)
		{
			if (!IsAppeared)
			{
				return;
			}
			ViewWillDisappear(animated);
			IsAppeared = false;
			foreach (UIViewController child in VisibleChildren)
			{
				child.Disappear(animated);
			}
			ViewDidDisappear(animated);
		}

		#endregion

		#region Containment

		/// <summary>
		/// The title, shown in a navigation bar.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The title and bar buttons the navigation bar shows for this controller.
		/// </summary>
		public UINavigationItem NavigationItem
		{
			get { return navigationItem ?? (navigationItem = new UINavigationItem()); }
		}

		/// <summary>
		/// The buttons the navigation controller's toolbar shows for this controller.
		/// </summary>
		public UIBarButtonItem[] ToolbarItems { get; set; }

		/// <summary>
		/// Sets the toolbar's items.
		/// </summary>
		public void SetToolbarItems(UIBarButtonItem[] items, bool animated)
		{
			ToolbarItems = items;
		}

		/// <summary>
		/// The controller's item in a tab bar.
		/// </summary>
		public UITabBarItem TabBarItem { get; } = new UITabBarItem();

		/// <summary>
		/// The container this controller is a child of.
		/// </summary>
		public UIViewController ParentViewController { get; internal set; }

		/// <summary>
		/// The nearest tab bar controller this controller is in.
		/// </summary>
		public UITabBarController TabBarController
		{
			get
			{
				for (UIViewController parent = ParentViewController; parent != null; parent = parent.ParentViewController)
				{
					UITabBarController tabs = parent as UITabBarController;
					if (tabs != null)
					{
						return tabs;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The nearest navigation controller this controller is in.
		/// </summary>
		public UINavigationController NavigationController
		{
			get
			{
				for (UIViewController parent = ParentViewController; parent != null; parent = parent.ParentViewController)
				{
					UINavigationController navigation = parent as UINavigationController;
					if (navigation != null)
					{
						return navigation;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The outermost container of this controller, which presents on its behalf.
		/// </summary>
		internal UIViewController PresentationHost
		{
			get
			{
				UIViewController host = this;
				while (host.ParentViewController != null)
				{
					host = host.ParentViewController;
				}
				return host;
			}
		}

		#endregion

		#region Presentation

		/// <summary>
		/// How the controller covers the screen when presented.
		/// </summary>
		public UIModalPresentationStyle ModalPresentationStyle { get; set; }

		/// <summary>
		/// How the controller comes onto the screen when presented (the host shows it at once).
		/// </summary>
		public UIModalTransitionStyle ModalTransitionStyle { get; set; }

		/// <summary>
		/// The controller presented by this one or by its containers.
		/// </summary>
		public UIViewController PresentedViewController
		{
			get { return PresentationHost.presented; }
		}

		/// <summary>
		/// The controller that presented this one or its containers.
		/// </summary>
		internal UIViewController PresentingViewController
		{
			get { return PresentationHost.presenting; }
		}

		/// <summary>
		/// Whether the controller is being dismissed right now.
		/// </summary>
		public bool IsBeingDismissed { get; private set; }

		/// <summary>
		/// Shows a controller over this one (the older name of <see cref="PresentViewController"/>).
		/// </summary>
		public void PresentModalViewController(UIViewController modalViewController, bool animated)
		{
			PresentViewController(modalViewController, animated, null);
		}

		/// <summary>
		/// Shows a controller over this one. As on iOS, a controller that already presents one
		/// does not present a second (a warning goes to standard error). The completion handler
		/// runs later on the main thread.
		/// </summary>
		public void PresentViewController(UIViewController viewControllerToPresent, bool animated, Action completionHandler)
		{
			UIViewController host = PresentationHost;
			if (viewControllerToPresent == null)
			{
				throw new ArgumentNullException("viewControllerToPresent");
			}
			if (host.presented != null)
			{
				Console.Error.WriteLine("Warning: attempt to present " + viewControllerToPresent.GetType().Name + " on " + host.GetType().Name + " which is already presenting " + host.presented.GetType().Name + ".");
				return;
			}
			host.presented = viewControllerToPresent;
			viewControllerToPresent.presenting = host;
			if (host.IsAppeared)
			{
				if (viewControllerToPresent.ModalPresentationStyle == UIModalPresentationStyle.FullScreen)
				{
					host.Disappear(animated);
					host.coveredByPresentation = true;
				}
				viewControllerToPresent.Appear(animated);
			}
			BeginInvokeOnMainThread(completionHandler);
		}

		/// <summary>
		/// Dismisses what this controller (or its container) presented; when it presents nothing,
		/// the presenter dismisses this controller. The completion handler runs later on the
		/// main thread.
		/// </summary>
		public void DismissViewController(bool animated, Action completionHandler)
		{
			UIViewController host = PresentationHost;
			UIViewController presenter = host.presented != null ? host : host.presenting;
			if (presenter != null)
			{
				presenter.dismissPresented(animated);
			}
			BeginInvokeOnMainThread(completionHandler);
		}

		/// <summary>
		/// Dismisses as DismissViewController does; the task ends once the dismissal is done.
		/// </summary>
		public System.Threading.Tasks.Task DismissViewControllerAsync(bool animated)
		{
			System.Threading.Tasks.TaskCompletionSource<bool> done = new System.Threading.Tasks.TaskCompletionSource<bool>();
			DismissViewController(animated, () => done.SetResult(true));
			return done.Task;
		}

		/// <summary>
		/// Dismisses the presented controller, as DismissViewController without a handler.
		/// </summary>
		public void DismissModalViewControllerAnimated(bool animated)
		{
			DismissViewController(animated, null);
		}

		void dismissPresented(bool animated)
		{
			UIViewController dismissed = presented;
			if (dismissed == null)
			{
				return;
			}
			if (dismissed.presented != null)
			{
				dismissed.dismissPresented(animated);
			}
			dismissed.IsBeingDismissed = true;
			try
			{
				dismissed.Disappear(animated);
			}
			finally
			{
				dismissed.IsBeingDismissed = false;
				presented = null;
				dismissed.presenting = null;
			}
			if (coveredByPresentation)
			{
				coveredByPresentation = false;
				Appear(animated);
			}
		}

		#endregion

		sealed class LayoutSupport : IUILayoutSupport
		{
			public nfloat Length
			{
				get { return 0; }
			}
		}
	}
}

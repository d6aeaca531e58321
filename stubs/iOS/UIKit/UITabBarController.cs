// Stand-in of iOS's UIKit.UITabBarController (host): tabs of controllers, one selected.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UIKit
{
	/// <summary>
	/// Controllers behind tabs; the selected one is on screen.
	/// </summary>
	public class UITabBarController : UIViewController
	{
		UIViewController[] viewControllers = new UIViewController[0];
		nint selectedIndex;

		/// <summary>
		/// Creates the tab bar controller.
		/// </summary>
		public UITabBarController()
		{
		}

		/// <summary>
		/// The bar of the tabs (49 points high, as on iOS).
		/// </summary>
		public UITabBar TabBar { get; } = new UITabBar { Frame = new CoreGraphics.CGRect(0, 0, 320, 49) };

		/// <summary>
		/// The controllers, one per tab; setting them selects the first.
		/// </summary>
		public UIViewController[] ViewControllers
		{
			get { return viewControllers; }
			set
			{
				UIViewController oldSelected = SelectedViewController;
				foreach (UIViewController controller in viewControllers)
				{
					controller.ParentViewController = null;
				}
				viewControllers = (value ?? new UIViewController[0]).Where(c => c != null).ToArray();
				foreach (UIViewController controller in viewControllers)
				{
					controller.ParentViewController = this;
				}
				selectedIndex = 0;
				switchTo(oldSelected);
			}
		}

		/// <summary>
		/// The index of the selected tab.
		/// </summary>
		public nint SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				UIViewController oldSelected = SelectedViewController;
				selectedIndex = value;
				switchTo(oldSelected);
			}
		}

		/// <summary>
		/// The controller of the selected tab.
		/// </summary>
		public UIViewController SelectedViewController
		{
			get { return selectedIndex >= 0 && selectedIndex < viewControllers.Length ? viewControllers[(int)selectedIndex] : null; }
		}

		/// <summary>
		/// The selected controller is on screen with the tab bar controller.
		/// </summary>
		internal override IEnumerable<UIViewController> VisibleChildren
		{
			get
			{
				UIViewController selected = SelectedViewController;
				return selected == null ? new UIViewController[0] : new UIViewController[] { selected };
			}
		}

		void switchTo(UIViewController oldSelected)
		{
			UIViewController newSelected = SelectedViewController;
			if (!IsAppeared || oldSelected == newSelected)
			{
				return;
			}
			if (oldSelected != null)
			{
				oldSelected.Disappear(false);
			}
			if (newSelected != null)
			{
				newSelected.Appear(false);
			}
		}
	}
}

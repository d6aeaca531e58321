// Stand-in of iOS's UIKit.UIWindow (host): a window with a root view controller; the key window is the screen.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A window. The key window's root view controller is what the host shows.
	/// </summary>
	public class UIWindow : UIView
	{
		UIViewController rootViewController;

		/// <summary>
		/// Creates the window with its frame.
		/// </summary>
		public UIWindow(CGRect frame) : base(frame)
		{
			WindowLevel = UIWindowLevel.Normal;
		}

		/// <summary>
		/// The level the window stacks at.
		/// </summary>
		public nfloat WindowLevel { get; set; }

		/// <summary>
		/// Whether the window has been made visible.
		/// </summary>
		internal bool IsVisible { get; private set; }

		/// <summary>
		/// The controller whose view fills the window. Replacing it on a visible window makes the
		/// old one disappear and the new one appear.
		/// </summary>
		public UIViewController RootViewController
		{
			get { return rootViewController; }
			set
			{
				if (value == rootViewController)
				{
					return;
				}
				UIViewController old = rootViewController;
				rootViewController = value;
				if (IsVisible)
				{
					if (old != null)
					{
						old.Disappear(false);
					}
					if (value != null)
					{
						value.Appear(false);
					}
				}
			}
		}

		/// <summary>
		/// Shows the window and makes it the key window; its root controller appears.
		/// </summary>
		public void MakeKeyAndVisible()
		{
			UIApplication.SharedApplication.AddWindow(this);
			UIApplication.SharedApplication.KeyWindow = this;
			if (!IsVisible)
			{
				IsVisible = true;
				if (rootViewController != null && !rootViewController.IsAppeared)
				{
					rootViewController.Appear(false);
				}
			}
		}
	}
}

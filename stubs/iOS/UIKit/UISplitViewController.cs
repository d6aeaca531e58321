// Stand-in of iOS's UIKit.UISplitViewController (host): a master and a detail controller side by side.
using System.Collections.Generic;
using System.Linq;

namespace UIKit
{
	/// <summary>
	/// Shows a master controller beside a detail controller. The host shows both.
	/// </summary>
	public class UISplitViewController : UIViewController
	{
		UIViewController[] viewControllers = new UIViewController[0];

		/// <summary>
		/// Creates the split view controller.
		/// </summary>
		public UISplitViewController()
		{
		}

		/// <summary>
		/// The master and detail controllers. Replacing them on screen makes the old ones
		/// disappear and the new ones appear.
		/// </summary>
		public UIViewController[] ViewControllers
		{
			get { return viewControllers; }
			set
			{
				UIViewController[] old = viewControllers;
				viewControllers = (value ?? new UIViewController[0]).Where(c => c != null).ToArray();
				foreach (UIViewController controller in old)
				{
					if (!viewControllers.Contains(controller))
					{
						controller.Disappear(false);
						controller.ParentViewController = null;
					}
				}
				foreach (UIViewController controller in viewControllers)
				{
					controller.ParentViewController = this;
					if (IsAppeared)
					{
						controller.Appear(false);
					}
				}
			}
		}

		/// <summary>
		/// How the master is shown.
		/// </summary>
		public UISplitViewControllerDisplayMode PreferredDisplayMode { get; set; }

		/// <summary>
		/// Both panes are on screen with the split view controller.
		/// </summary>
		internal override IEnumerable<UIViewController> VisibleChildren
		{
			get { return viewControllers; }
		}
	}
}

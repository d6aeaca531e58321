// Stand-in of iOS's UIKit.UIActivityViewController (host): the share sheet.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The share sheet of items, shown by presenting it. The host has no system actions: it shows the items and the
	/// app's own actions, and Close; tapping an action does the action, and the sheet closes when the action says it
	/// has finished (<see cref="UIActivity.Finished"/>).
	/// </summary>
	public class UIActivityViewController : UIViewController
	{
		UIPopoverPresentationController popoverPresentationController;

		/// <summary>
		/// The sheet sharing the items, with the app's own actions.
		/// </summary>
		public UIActivityViewController(NSObject[] activityItems, UIActivity[] applicationActivities)
		{
			ActivityItems = activityItems;
			ApplicationActivities = applicationActivities ?? new UIActivity[0];
		}

		internal NSObject[] ActivityItems { get; private set; }

		internal UIActivity[] ApplicationActivities { get; private set; }

		/// <summary>
		/// Where the sheet points when shown as a popover: on a pad only, else null.
		/// </summary>
		public UIPopoverPresentationController PopoverPresentationController
		{
			get
			{
				if (UIDevice.CurrentDevice.UserInterfaceIdiom != UIUserInterfaceIdiom.Pad)
				{
					return null;
				}
				return popoverPresentationController ?? (popoverPresentationController = new UIPopoverPresentationController());
			}
		}

		/// <summary>
		/// Does what tapping the action does: performs it; the sheet stays until the action has finished.
		/// </summary>
		internal void Tap(UIActivity activity)
		{
			activity.Sheet = this;
			activity.Perform();
		}
	}
}

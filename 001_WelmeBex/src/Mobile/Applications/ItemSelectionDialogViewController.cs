using System;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A list of items to pick one from, in its own navigation bar with a Cancel button. Picking an item or
	/// Cancel closes it and raises <see cref="ViewClosing"/>; the pick is
	/// <see cref="selectedDialogViewController"/>'s <see cref="SelectionDialogViewController.selectedIndex"/>.
	/// </summary>
	public class ItemSelectionDialogViewController : UINavigationController
	{
		/// <summary>
		/// The list of items under the given title.
		/// </summary>
		public ItemSelectionDialogViewController(string title, string[] items)
			: base(new SelectionDialogViewController(title, items))
		{
			this.selectedDialogViewController = (SelectionDialogViewController)ViewControllers[0];
			this.selectedDialogViewController.ViewClosing += (sender, e) =>
			{
				EventHandler<ViewClosingEventArgs> handler = ViewClosing;
				if (handler != null)
					handler(this, e);
			};
		}

		/// <summary>
		/// The dialog that lists the items and holds the pick.
		/// </summary>
		public readonly SelectionDialogViewController selectedDialogViewController;

		/// <summary>
		/// Raised once the list has closed.
		/// </summary>
		public event EventHandler<ViewClosingEventArgs> ViewClosing;

		/// <summary>
		/// The dialog of <see cref="ItemSelectionDialogViewController"/>: one row per item.
		/// </summary>
		public class SelectionDialogViewController : BaseDialogViewController
		{
			/// <summary>
			/// The index of the item picked; -1 until one is (and after Cancel).
			/// </summary>
			public int selectedIndex = -1;

			internal SelectionDialogViewController(string title, string[] items)
			{
				Title = title;
				Root = new RootElement(title) { new Section { items.Select((item, index) => (Element)new StyledStringElement(item, () => close(index))) } };
			}

			public override void ViewDidLoad()
			{
				base.ViewDidLoad();
				NavigationItem.SetLeftBarButtonItem(new UIBarButtonItem(StyledStringElement.CANCEL_TEXT, UIBarButtonItemStyle.Plain, (sender, e) => close(-1)), false);
			}

			private void close(int index)
			{
				this.selectedIndex = index;
				DismissViewController(true, null);
				NotifyViewClosing();
			}
		}
	}
}

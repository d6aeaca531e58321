// Stand-in of iOS's UIKit.UINavigationItem (host): the title and bar buttons of a controller.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// What the navigation bar shows for a controller: title and left and right buttons.
	/// </summary>
	public class UINavigationItem : NSObject
	{
		UIBarButtonItem[] leftBarButtonItems = new UIBarButtonItem[0];
		UIBarButtonItem[] rightBarButtonItems = new UIBarButtonItem[0];

		/// <summary>
		/// Creates an empty item.
		/// </summary>
		internal UINavigationItem()
		{
		}

		/// <summary>
		/// Creates an item with the given title.
		/// </summary>
		public UINavigationItem(string title)
		{
			Title = title;
		}

		/// <summary>
		/// The title shown (when unset, the controller's title is shown).
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// A line of text shown above the title.
		/// </summary>
		public string Prompt { get; set; }

		/// <summary>
		/// Whether the back button is hidden.
		/// </summary>
		public bool HidesBackButton { get; set; }

		/// <summary>
		/// Hides or shows the back button.
		/// </summary>
		public void SetHidesBackButton(bool hides, bool animated)
		{
			HidesBackButton = hides;
		}

		/// <summary>
		/// The left button (the first of the left buttons).
		/// </summary>
		public UIBarButtonItem LeftBarButtonItem
		{
			get { return leftBarButtonItems.Length == 0 ? null : leftBarButtonItems[0]; }
			set { leftBarButtonItems = value == null ? new UIBarButtonItem[0] : new UIBarButtonItem[] { value }; }
		}

		/// <summary>
		/// The right button (the first of the right buttons).
		/// </summary>
		public UIBarButtonItem RightBarButtonItem
		{
			get { return rightBarButtonItems.Length == 0 ? null : rightBarButtonItems[0]; }
			set { rightBarButtonItems = value == null ? new UIBarButtonItem[0] : new UIBarButtonItem[] { value }; }
		}

		/// <summary>
		/// The left buttons, from the left edge inwards.
		/// </summary>
		public UIBarButtonItem[] LeftBarButtonItems
		{
			get { return leftBarButtonItems; }
			set { leftBarButtonItems = value ?? new UIBarButtonItem[0]; }
		}

		/// <summary>
		/// The right buttons, from the right edge inwards.
		/// </summary>
		public UIBarButtonItem[] RightBarButtonItems
		{
			get { return rightBarButtonItems; }
			set { rightBarButtonItems = value ?? new UIBarButtonItem[0]; }
		}

		/// <summary>
		/// Sets the left button.
		/// </summary>
		public void SetLeftBarButtonItem(UIBarButtonItem item, bool animated)
		{
			LeftBarButtonItem = item;
		}

		/// <summary>
		/// Sets the right button.
		/// </summary>
		public void SetRightBarButtonItem(UIBarButtonItem item, bool animated)
		{
			RightBarButtonItem = item;
		}

		/// <summary>
		/// Sets the right buttons.
		/// </summary>
		public void SetRightBarButtonItems(UIBarButtonItem[] items, bool animated)
		{
			RightBarButtonItems = items;
		}
	}
}

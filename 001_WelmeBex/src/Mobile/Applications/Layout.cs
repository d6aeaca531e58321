using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The sizes of the screen and of its bars that layouts are worked out for, and layout helpers.
	/// </summary>
	public static class Layout
	{
		#region Public constants

		/// <summary>
		/// Height of the status bar.
		/// </summary>
		public const float StatusBarHeight = 20;

		/// <summary>
		/// Height of a toolbar.
		/// </summary>
		public const float ToolBarHeight = 44;

		#endregion

		#region Public properties

		/// <summary>
		/// Width of the screen the layout is for.
		/// </summary>
		public static float ScreenWidth { get; private set; } = 320;

		/// <summary>
		/// Height of the screen the layout is for.
		/// </summary>
		public static float ScreenHeight { get; private set; } = 480;

		#endregion

		#region Public methods

		/// <summary>
		/// Lays out for a screen of the given size.
		/// </summary>
		public static void SetResolution(float width, float height)
		{
			ScreenWidth = width;
			ScreenHeight = height;
		}

		/// <summary>
		/// Shows message below the table (what an empty table has to say).
		/// </summary>
		public static void EmptyTableView(UITableView tableView, string message)
		{
			tableView.TableFooterView = new UILabel { Text = message, TextAlignment = UITextAlignment.Center, Lines = 0 };
		}

		/// <summary>
		/// Height of a navigation bar.
		/// </summary>
		public static float NavigationBarHeight()
		{
			return 44;
		}

		#endregion
	}
}

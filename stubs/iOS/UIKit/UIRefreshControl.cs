// Stand-in of iOS's UIKit.UIRefreshControl (host): the pull-to-refresh control of a table.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The control a table shows when pulled down; it raises ValueChanged to ask for a refresh.
	/// </summary>
	public class UIRefreshControl : UIControl
	{
		/// <summary>
		/// Creates the control.
		/// </summary>
		public UIRefreshControl()
		{
		}

		/// <summary>
		/// The text shown under the spinner.
		/// </summary>
		public NSAttributedString AttributedTitle { get; set; }

		/// <summary>
		/// Ends the refresh (the stand-in never shows one under way).
		/// </summary>
		public void EndRefreshing()
		{
		}
	}
}

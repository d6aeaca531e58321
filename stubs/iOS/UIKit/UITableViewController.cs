// Stand-in of iOS's UIKit.UITableViewController (host): a controller whose view is a table.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A controller whose view is a table.
	/// </summary>
	public class UITableViewController : UIViewController
	{
		readonly UITableViewStyle style;

		/// <summary>
		/// Creates the controller with a plain table.
		/// </summary>
		public UITableViewController()
		{
		}

		/// <summary>
		/// Creates the controller with a table of the given style.
		/// </summary>
		public UITableViewController(UITableViewStyle withStyle)
		{
			style = withStyle;
		}

		/// <summary>
		/// Creates the controller whose view would come from a nib (the stand-in makes a plain
		/// table).
		/// </summary>
		public UITableViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
		{
		}

		/// <summary>
		/// The table, which is the controller's view (made on first use).
		/// </summary>
		public UITableView TableView
		{
			get { return View as UITableView; }
			set { View = value; }
		}

		/// <summary>
		/// The table's pull-to-refresh control.
		/// </summary>
		public UIRefreshControl RefreshControl
		{
			get { return TableView == null ? null : TableView.RefreshControl; }
			set
			{
				if (TableView != null)
				{
					TableView.RefreshControl = value;
				}
			}
		}

		/// <summary>
		/// Makes the table the size of the screen.
		/// </summary>
		public override void LoadView()
		{
			View = new UITableView(UIScreen.MainScreen.Bounds, style);
		}
	}
}

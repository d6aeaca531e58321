// Stand-in of iOS's UIKit.UITableViewSource (host): gives a table its rows and hears its selections.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Supplies a table's sections, rows and cells, and handles row events.
	/// </summary>
	public class UITableViewSource : NSObject
	{
		/// <summary>
		/// How many sections the table has (one unless overridden).
		/// </summary>
		public virtual nint NumberOfSections(UITableView tableView)
		{
			return 1;
		}

		/// <summary>
		/// How many rows a section has (none unless overridden).
		/// </summary>
		public virtual nint RowsInSection(UITableView tableview, nint section)
		{
			return 0;
		}

		/// <summary>
		/// The cell of a row (none unless overridden).
		/// </summary>
		public virtual UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			return null;
		}

		/// <summary>
		/// Called when the user taps a row.
		/// </summary>
		public virtual void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
		}

		/// <summary>
		/// Called when the user picks an edit-menu action (copy, ...) for a row.
		/// </summary>
		public virtual void PerformAction(UITableView tableView, ObjCRuntime.Selector action, NSIndexPath indexpath, NSObject sender)
		{
		}

		/// <summary>
		/// The title above a section, or null.
		/// </summary>
		public virtual string TitleForHeader(UITableView tableView, nint section)
		{
			return null;
		}

		/// <summary>
		/// The text below a section, or null.
		/// </summary>
		public virtual string TitleForFooter(UITableView tableView, nint section)
		{
			return null;
		}

		/// <summary>
		/// Called before a section header is shown.
		/// </summary>
		public virtual void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section)
		{
		}

		/// <summary>
		/// Called before a section footer is shown.
		/// </summary>
		public virtual void WillDisplayFooterView(UITableView tableView, UIView footerView, nint section)
		{
		}

		/// <summary>
		/// Called when the user deletes or inserts a row in editing mode.
		/// </summary>
		public virtual void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
		{
		}
	}
}

// Stand-in of iOS's UIKit.UITableView (host): a table whose rows come from its source when shown.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A list of rows in sections. The rows are asked of the Source each time the host shows
	/// the table.
	/// </summary>
	public class UITableView : UIScrollView
	{
		readonly System.Collections.Generic.Dictionary<string, Type> cellClasses = new System.Collections.Generic.Dictionary<string, Type>();

		/// <summary>
		/// The inset of the separators between rows.
		/// </summary>
		public UIEdgeInsets SeparatorInset { get; set; }

		/// <summary>
		/// Creates a plain table.
		/// </summary>
		public UITableView() : this(CGRect.Empty, UITableViewStyle.Plain)
		{
		}

		/// <summary>
		/// Creates a table of the given style.
		/// </summary>
		public UITableView(UITableViewStyle style) : this(CGRect.Empty, style)
		{
		}

		/// <summary>
		/// Creates a table of the given style with its frame.
		/// </summary>
		public UITableView(CGRect frame, UITableViewStyle style) : base(frame)
		{
			Style = style;
			ScrollEnabled = true;
			RowHeight = 44;
		}

		/// <summary>
		/// The defaults set for all tables.
		/// </summary>
		public static new UITableViewAppearance Appearance { get; } = new UITableViewAppearance();

		/// <summary>
		/// The table's style.
		/// </summary>
		public UITableViewStyle Style { get; private set; }

		/// <summary>
		/// Where the sections, rows and cells come from, and who hears of selections.
		/// </summary>
		public UITableViewSource Source { get; set; }

		/// <summary>
		/// Height of a row.
		/// </summary>
		public nfloat RowHeight { get; set; }

		/// <summary>
		/// Height of the space under a section.
		/// </summary>
		public nfloat SectionFooterHeight { get; set; }

		/// <summary>
		/// Colour of the lines between rows.
		/// </summary>
		public UIColor SeparatorColor { get; set; }

		/// <summary>
		/// Whether the table scrolls.
		/// </summary>
		public bool ScrollEnabled { get; set; }

		/// <summary>
		/// Whether touches on controls in cells wait to see if they start a scroll.
		/// </summary>
		public bool DelaysContentTouches { get; set; }

		/// <summary>
		/// Whether a scroll may take over touches that began on a control.
		/// </summary>
		public bool CanCancelContentTouches { get; set; }

		/// <summary>
		/// The view under the last section.
		/// </summary>
		public UIView TableFooterView { get; set; }

		/// <summary>
		/// Space around the table's content.
		/// </summary>
		public UIEdgeInsets ContentInset { get; set; }

		/// <summary>
		/// The view behind the table.
		/// </summary>
		public UIView BackgroundView { get; set; }

		/// <summary>
		/// Whether the table is in editing mode.
		/// </summary>
		public bool Editing { get; set; }

		/// <summary>
		/// Switches editing mode.
		/// </summary>
		public void SetEditing(bool editing, bool animated)
		{
			Editing = editing;
		}

		/// <summary>
		/// A cell kept for reuse under the name; the host keeps none (each row gets a new cell), so always null.
		/// </summary>
		public UITableViewCell DequeueReusableCell(NSString identifier)
		{
			return null;
		}

		/// <summary>
		/// Cells of the class are made for the name by DequeueReusableCell with an index path.
		/// </summary>
		public void RegisterClassForCellReuse(Type cellType, string reuseIdentifier)
		{
			cellClasses[reuseIdentifier] = cellType;
		}

		/// <summary>
		/// A cell for the row: a new one of the class registered under the name (made with its handle constructor,
		/// as the runtime does); throws when none is registered, as iOS does.
		/// </summary>
		public UITableViewCell DequeueReusableCell(string identifier, NSIndexPath indexPath)
		{
			Type cellType;
			if (!cellClasses.TryGetValue(identifier, out cellType))
			{
				throw new InvalidOperationException("unable to dequeue a cell with identifier " + identifier + ": no class is registered for it.");
			}
			return (UITableViewCell)Activator.CreateInstance(cellType, IntPtr.Zero);
		}

		/// <summary>
		/// Reloads the rows (the host asks the source afresh each time it shows the table).
		/// </summary>
		public void ReloadData()
		{
		}

		/// <summary>
		/// Reloads the rows (the host asks the source afresh each time it shows the table).
		/// </summary>
		public void ReloadRows(Foundation.NSIndexPath[] atIndexPaths, UITableViewRowAnimation withRowAnimation)
		{
		}

		/// <summary>
		/// Takes rows out (the host asks the source afresh each time it shows the table).
		/// </summary>
		public void DeleteRows(Foundation.NSIndexPath[] atIndexPaths, UITableViewRowAnimation withRowAnimation)
		{
		}

		/// <summary>
		/// Makes cells of the class for the name (the host keeps no cells for reuse).
		/// </summary>
		public void RegisterClassForCellReuse(Type cellType, NSString reuseIdentifier)
		{
		}

		/// <summary>
		/// Reloads the sections' rows (the host asks the source afresh each time it shows the table).
		/// </summary>
		public void ReloadSections(Foundation.NSIndexSet sections, UITableViewRowAnimation withRowAnimation)
		{
		}

		/// <summary>
		/// Starts a group of row changes.
		/// </summary>
		public void BeginUpdates()
		{
		}

		/// <summary>
		/// Ends a group of row changes.
		/// </summary>
		public void EndUpdates()
		{
		}

		/// <summary>
		/// Defaults for tables.
		/// </summary>
		public class UITableViewAppearance : UIViewAppearance
		{
			internal UITableViewAppearance()
			{
			}

			/// <summary>
			/// Default colour of the lines between rows.
			/// </summary>
			public UIColor SeparatorColor { get; set; }
		}
	}
}

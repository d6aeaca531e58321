// Stand-in of iOS's UIKit.UITableViewCell (host): a table row with its labels, content view and accessory.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// One row of a table.
	/// </summary>
	public class UITableViewCell : UIView
	{
		readonly UIView contentView = new UIView();
		readonly UILabel textLabel = new UILabel();
		readonly UILabel detailTextLabel;

		/// <summary>
		/// Creates a cell of the given style; only the Default style has no detail label.
		/// </summary>
		public UITableViewCell(UITableViewCellStyle style, string reuseIdentifier)
		{
			Style = style;
			ReuseIdentifier = reuseIdentifier;
			if (style != UITableViewCellStyle.Default)
			{
				detailTextLabel = new UILabel();
			}
			AddSubview(contentView);
		}

		/// <summary>
		/// Creates a cell of the given style, reused under the name.
		/// </summary>
		public UITableViewCell(UITableViewCellStyle style, Foundation.NSString reuseIdentifier) : this(style, reuseIdentifier.ToString())
		{
		}

		/// <summary>
		/// Creates a cell of the Default style.
		/// </summary>
		public UITableViewCell() : this(UITableViewCellStyle.Default, (string)null)
		{
		}

		/// <summary>
		/// Creates a cell of the Default style for an existing native handle (as a nib or a table's reuse makes it).
		/// </summary>
		public UITableViewCell(IntPtr handle) : this()
		{
		}

		/// <summary>
		/// The defaults set for all cells.
		/// </summary>
		public static new UITableViewCellAppearance Appearance { get; } = new UITableViewCellAppearance();

		/// <summary>
		/// The cell's style.
		/// </summary>
		internal UITableViewCellStyle Style { get; private set; }

		/// <summary>
		/// The name cells of this kind are reused under.
		/// </summary>
		internal string ReuseIdentifier { get; private set; }

		/// <summary>
		/// The main label.
		/// </summary>
		public UILabel TextLabel
		{
			get { return textLabel; }
		}

		/// <summary>
		/// The second label, or null for the Default style.
		/// </summary>
		public UILabel DetailTextLabel
		{
			get { return detailTextLabel; }
		}

		/// <summary>
		/// The view that custom content goes in.
		/// </summary>
		public UIView ContentView
		{
			get { return contentView; }
		}

		/// <summary>
		/// A view at the right of the cell, such as a switch.
		/// </summary>
		public UIView AccessoryView { get; set; }

		/// <summary>
		/// The view behind the cell's content.
		/// </summary>
		public UIView BackgroundView { get; set; }

		/// <summary>
		/// The view behind the cell while it is selected.
		/// </summary>
		public UIView SelectedBackgroundView { get; set; }

		/// <summary>
		/// How the cell looks while selected.
		/// </summary>
		public UITableViewCellSelectionStyle SelectionStyle { get; set; }

		/// <summary>
		/// The standard mark at the right of the cell.
		/// </summary>
		public UITableViewCellAccessory Accessory { get; set; }

		/// <summary>
		/// Defaults for cells.
		/// </summary>
		public class UITableViewCellAppearance : UIViewAppearance
		{
			internal UITableViewCellAppearance()
			{
			}

			/// <summary>
			/// Default space inside the cell's edges.
			/// </summary>
			public UIEdgeInsets LayoutMargins { get; set; }
		}
	}
}

// Stand-in of the MonoTouch.Dialog library: StyledStringElement, a text row with its own colours.
using System;
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row of text with its own text and background colours.
	/// </summary>
	public class StyledStringElement : Element
	{
		/// <summary>
		/// Creates the row with its caption.
		/// </summary>
		public StyledStringElement(string caption) : base(caption)
		{
		}

		/// <summary>
		/// A row with a caption and a value beside it.
		/// </summary>
		public StyledStringElement(string caption, string value) : this(caption, value, UITableViewCellStyle.Value1)
		{
		}

		/// <summary>
		/// The title of a button that cancels.
		/// </summary>
		public const string CANCEL_TEXT = "Cancel";

		/// <summary>
		/// The title of a button that saves.
		/// </summary>
		public const string SAVE_TEXT = "Save";

		/// <summary>
		/// The title of a button that closes a screen.
		/// </summary>
		public const string DISMISS_TEXT = "Dismiss";

		/// <summary>
		/// The colour of a row's text, unless one is set.
		/// </summary>
		public static UIColor DefaultTextColor
		{
			get { return UIColor.Black; }
		}

		/// <summary>
		/// A row with a caption and a value, in the given cell style.
		/// </summary>
		public StyledStringElement(string caption, string value, UITableViewCellStyle style) : base(caption)
		{
			Value = value;
			this.style = style;
		}

		readonly UITableViewCellStyle style = UITableViewCellStyle.Value1;

		/// <summary>
		/// The value shown in the detail label (when the style has one).
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// A row that runs tapped when it is selected.
		/// </summary>
		public StyledStringElement(string caption, Action tapped) : base(caption)
		{
			Tapped += tapped;
		}

		/// <summary>
		/// Raised when the row is selected.
		/// </summary>
		public event Action Tapped;

		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			Action tapped = Tapped;
			if (tapped != null)
			{
				tapped();
			}
		}

		/// <summary>
		/// The row's background colour.
		/// </summary>
		public UIColor BackgroundColor { get; set; }

		/// <summary>
		/// The caption's alignment.
		/// </summary>
		public UITextAlignment Alignment { get; set; }

		/// <summary>
		/// The alignment of the value beside the caption.
		/// </summary>
		public UITextAlignment TextAlignment { get; set; }

		/// <summary>
		/// The mark at the row's right (an arrow, a check mark, ...).
		/// </summary>
		public UITableViewCellAccessory Accessory { get; set; }

		/// <summary>
		/// The text colour.
		/// </summary>
		public UIColor TextColor { get; set; }

		/// <summary>
		/// The caption's font.
		/// </summary>
		public UIFont Font { get; set; }

		/// <summary>
		/// The most lines the caption wraps over; 0 for as many as it needs.
		/// </summary>
		public int Lines { get; set; }

		/// <summary>
		/// The cell: the caption in the element's colours.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = Value == null ? base.GetCell(tv) : new UITableViewCell(style, GetType().Name);
			cell.TextLabel.Text = Caption;
			if (Value != null && cell.DetailTextLabel != null)
			{
				cell.DetailTextLabel.Text = Value;
			}
			cell.BackgroundColor = BackgroundColor;
			cell.TextLabel.TextColor = TextColor;
			cell.TextLabel.TextAlignment = Alignment;
			if (cell.DetailTextLabel != null)
			{
				cell.DetailTextLabel.TextAlignment = TextAlignment;
			}
			cell.Accessory = Accessory;
			return cell;
		}
	}
}

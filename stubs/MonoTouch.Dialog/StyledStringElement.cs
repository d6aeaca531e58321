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
		/// The row's background colour.
		/// </summary>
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

		public UIColor BackgroundColor { get; set; }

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
			UITableViewCell cell = base.GetCell(tv);
			cell.BackgroundColor = BackgroundColor;
			cell.TextLabel.TextColor = TextColor;
			return cell;
		}
	}
}

// Stand-in of the MonoTouch.Dialog library: StringElement, a row of text with a value beside it.
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row with a caption and a value beside it.
	/// </summary>
	public class StringElement : Element
	{
		/// <summary>
		/// A row with a caption only.
		/// </summary>
		public StringElement(string caption) : base(caption)
		{
		}

		/// <summary>
		/// A row with a caption and its value.
		/// </summary>
		public StringElement(string caption, string value) : base(caption)
		{
			Value = value;
		}

		/// <summary>
		/// The value shown beside the caption.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// The cell: the caption, and the value beside it.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Value1, GetType().Name);
			cell.TextLabel.Text = Caption;
			cell.DetailTextLabel.Text = Value;
			return cell;
		}
	}
}

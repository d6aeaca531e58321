// Stand-in of the MonoTouch.Dialog library: StyledMultilineElement, a styled row whose text wraps.
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A styled row whose text may take several lines.
	/// </summary>
	public class StyledMultilineElement : StyledStringElement
	{
		/// <summary>
		/// Creates the row without a caption.
		/// </summary>
		public StyledMultilineElement() : base(null)
		{
		}

		/// <summary>
		/// The cell: the caption on as many lines as it needs.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			cell.TextLabel.Lines = 0;
			return cell;
		}
	}
}

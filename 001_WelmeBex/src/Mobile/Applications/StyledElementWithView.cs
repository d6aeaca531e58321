using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A row that shows a view (such as a button) in its cell.
	/// </summary>
	public class StyledElementWithView : Element
	{
		private readonly UIView view;

		/// <summary>
		/// The row of the view.
		/// </summary>
		public StyledElementWithView(UIView view) : base(null)
		{
			this.view = view;
		}

		/// <summary>
		/// The cell holding the view.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Default, "StyledElementWithView");
			this.view.RemoveFromSuperview();
			cell.ContentView.AddSubview(this.view);
			return cell;
		}
	}
}

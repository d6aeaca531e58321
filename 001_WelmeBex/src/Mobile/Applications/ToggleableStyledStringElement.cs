using MonoTouch.Dialog;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A caption and value row whose value can be hidden; tapping the row shows or hides it.
	/// </summary>
	public class ToggleableStyledStringElement : StyledStringElement
	{
		/// <summary>
		/// Creates the row with its caption and value, in the given cell style.
		/// </summary>
		public ToggleableStyledStringElement(string caption, string value, UITableViewCellStyle style)
			: base(caption, value, style)
		{
		}

		/// <summary>
		/// Whether the value is hidden (shown as one bullet per character).
		/// </summary>
		public bool HideValue { get; set; }

		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			if (this.HideValue && cell.DetailTextLabel != null && this.Value != null)
			{
				cell.DetailTextLabel.Text = new string('\u2022', this.Value.Length);
			}
			return cell;
		}

		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			this.HideValue = !this.HideValue;
			tableView.ReloadData();
			base.Selected(dvc, tableView, path);
		}
	}
}

// Stand-in of the MonoTouch.Dialog library: RadioElement, one choice of its root's radio group.
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row that is one choice of the radio group of its root. Tapping it chooses it.
	/// </summary>
	public class RadioElement : Element
	{
		/// <summary>
		/// Creates the choice with its caption.
		/// </summary>
		public RadioElement(string caption) : base(caption)
		{
		}

		/// <summary>
		/// The cell: the caption, with a check mark when chosen.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			RootElement root = GetRootElement();
			bool chosen = root != null && root.RadioSelected >= 0 && root.RadioSelected == root.IndexOfRadio(this);
			cell.Accessory = chosen ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
			return cell;
		}

		/// <summary>
		/// Chooses this row in its root's radio group.
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			RootElement root = GetRootElement();
			if (root != null)
			{
				root.RadioSelected = root.IndexOfRadio(this);
			}
		}
	}
}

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
		/// The group the choice is recorded in, in place of its root's group.
		/// </summary>
		public RadioGroup Group { get; set; }

		/// <summary>
		/// The cell: the caption, with a check mark when chosen.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			RootElement root = GetRootElement();
			int selected = Group != null ? Group.Selected : root == null ? -1 : root.RadioSelected;
			bool chosen = root != null && selected >= 0 && selected == root.IndexOfRadio(this);
			cell.Accessory = chosen ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
			return cell;
		}

		/// <summary>
		/// Chooses this row in its root's radio group.
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			RootElement root = GetRootElement();
			if (root != null && Group != null)
			{
				Group.Selected = root.IndexOfRadio(this);
			}
			else if (root != null)
			{
				root.RadioSelected = root.IndexOfRadio(this);
			}
		}
	}
}

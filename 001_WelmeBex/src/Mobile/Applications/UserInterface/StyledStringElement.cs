using System;
using UIKit;

namespace WelmeBex.Mobile.Applications.UserInterface
{
	/// <summary>
	/// A text row of a list to choose from: tapping it checks or unchecks it, then runs its action.
	/// </summary>
	public class StyledStringElement : MonoTouch.Dialog.StyledStringElement
	{
		private readonly UITableViewCellStyle style;

		/// <summary>
		/// The row with its caption, the action run when it is tapped, and the style of its cell.
		/// </summary>
		public StyledStringElement(string caption, Action tapped, UITableViewCellStyle style) : base(caption, tapped)
		{
			this.style = style;
			this.Tapped += () => this.Checked = !this.Checked;
		}

		/// <summary>
		/// Whether the row is checked.
		/// </summary>
		public bool Checked { get; private set; }

		/// <summary>
		/// How the row looks while tapped.
		/// </summary>
		public UITableViewCellSelectionStyle SelectionStyle { get; set; }

		/// <summary>
		/// The cell: the caption, with a check mark when checked.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = new UITableViewCell(this.style, GetType().Name);
			cell.TextLabel.Text = this.Caption;
			cell.BackgroundColor = this.BackgroundColor;
			cell.SelectionStyle = this.SelectionStyle;
			cell.Accessory = this.Checked ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
			return cell;
		}
	}
}

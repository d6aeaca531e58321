using System;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// An on/off row of the app's dialogs; the subclasses tie it to what it switches, and set its caption. While
	/// something listens to <see cref="Tapped"/> or <see cref="DeleteClicked"/>, the row has an Edit or a Delete
	/// button (Edit does what tapping the row does).
	/// </summary>
	public class StyledBooleanElement : BooleanElement
	{
		/// <summary>
		/// A row without caption, switched off.
		/// </summary>
		public StyledBooleanElement() : base(null, false)
		{
		}

		/// <summary>
		/// A row with its caption and value.
		/// </summary>
		public StyledBooleanElement(string caption, bool value) : base(caption, value)
		{
		}

		/// <summary>
		/// The image of the switch while on.
		/// </summary>
		public UIImage OnImage { get; set; }

		/// <summary>
		/// The image of the switch while off.
		/// </summary>
		public UIImage OffImage { get; set; }

		/// <summary>
		/// Raised when the row's Delete button is tapped.
		/// </summary>
		public event EventHandler DeleteClicked;

		/// <summary>
		/// Raised when the row (not its switch) is tapped.
		/// </summary>
		public event Action Tapped;

		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			Action tapped = Tapped;
			if (tapped != null)
				tapped();
		}

		/// <summary>
		/// The table the row is shown in; null before a dialog shows its root.
		/// </summary>
		public UITableView GetContainerTableView()
		{
			RootElement root = Parent == null ? null : Parent.Parent as RootElement;
			return root == null ? null : root.TableView;
		}

		/// <summary>
		/// Where the row is: its index in the section, and the section's index in its root.
		/// </summary>
		public NSIndexPath GetImmediateIndexPathInSection(Section section)
		{
			RootElement root = (RootElement)section.Parent;
			return NSIndexPath.FromRowSection(section.Elements.IndexOf(this), root.ToList().IndexOf(section));
		}

		/// <summary>
		/// The cell: the caption with a switch showing the row's images, and the Edit and Delete buttons.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			UISwitch toggle = cell.ContentView.Subviews.OfType<UISwitch>().First();
			toggle.OnImage = OnImage;
			toggle.OffImage = OffImage;
			if (Tapped != null)
				addButton(cell, "Edit", () => Tapped());
			if (DeleteClicked != null)
				addButton(cell, "Delete", () => DeleteClicked(this, EventArgs.Empty));
			return cell;
		}

		private static void addButton(UITableViewCell cell, string title, Action clicked)
		{
			UIButton button = new UIButton();
			button.SetTitle(title, UIControlState.Normal);
			button.TouchUpInside += (sender, e) => clicked();
			cell.ContentView.AddSubview(button);
		}
	}
}

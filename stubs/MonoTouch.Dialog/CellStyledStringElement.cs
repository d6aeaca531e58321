// Stand-in of the MonoTouch.Dialog library: CellStyledStringElement, a styled row whose cell the app styles.
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A styled row, as StyledStringElement.
	/// </summary>
	public class CellStyledStringElement : StyledStringElement
	{
		/// <summary>
		/// A row with no caption yet.
		/// </summary>
		public CellStyledStringElement() : base(null)
		{
		}

		/// <summary>
		/// A row with its caption that runs tapped when it is selected.
		/// </summary>
		public CellStyledStringElement(string caption, System.Action tapped) : base(caption, tapped)
		{
		}

		/// <summary>
		/// How the row is edited: Delete while its table is in editing mode, else None.
		/// </summary>
		public UITableViewCellEditingStyle EditingStyle
		{
			get
			{
				RootElement root = GetRootElement();
				return root != null && root.TableView != null && root.TableView.Editing ? UITableViewCellEditingStyle.Delete : UITableViewCellEditingStyle.None;
			}
		}

		/// <summary>
		/// The navigation controller of the dialog the row was last selected in; null before.
		/// </summary>
		public UINavigationController GetActiveNavigationController()
		{
			return dialog == null ? null : dialog.NavigationController;
		}

		/// <summary>
		/// The navigation controller that is active for the row: the one of the dialog it was last
		/// selected in.
		/// </summary>
		public UINavigationController GetActiveController()
		{
			return GetActiveNavigationController();
		}

		/// <summary>
		/// Keeps the dialog, then raises Tapped.
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, Foundation.NSIndexPath path)
		{
			dialog = dvc;
			base.Selected(dvc, tableView, path);
		}

		DialogViewController dialog;

		/// <summary>
		/// The font of a description in a list.
		/// </summary>
		public static UIFont ListDescriptionTextFont { get; } = UIFont.SystemFontOfSize(14);
	}
}

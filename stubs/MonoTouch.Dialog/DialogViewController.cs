// Stand-in of the MonoTouch.Dialog library: DialogViewController, a table controller showing a root's sections.
using System;
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A table controller that shows the sections and rows of a root element; tapping a row
	/// selects its element.
	/// </summary>
	public class DialogViewController : UITableViewController
	{
		RootElement root;

		/// <summary>
		/// Creates the dialog for a root (which may be set later); the root's caption is the
		/// title unless one is set.
		/// </summary>
		public DialogViewController(RootElement root) : base(UITableViewStyle.Grouped)
		{
			Style = UITableViewStyle.Grouped;
			Root = root;
		}

		/// <summary>
		/// Creates the dialog for a root; pushing says whether it is pushed onto a navigation stack.
		/// </summary>
		public DialogViewController(RootElement root, bool pushing) : this(root)
		{
		}

		/// <summary>
		/// Raised as the dialog goes off screen.
		/// </summary>
		public event EventHandler ViewClosing;

		/// <summary>
		/// Raised as the dialog goes off screen, after ViewClosing.
		/// </summary>
		public event EventHandler ViewDisappearing;

		/// <summary>
		/// Tells that the dialog is closing.
		/// </summary>
		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
			ViewClosing?.Invoke(this, EventArgs.Empty);
			ViewDisappearing?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The root shown; setting it shows the new root, and its caption becomes the title when
		/// there is none.
		/// </summary>
		public RootElement Root
		{
			get { return root; }
			set
			{
				root = value;
				if (root != null)
				{
					if (Title == null)
					{
						Title = root.Caption;
					}
					if (IsViewLoaded)
					{
						root.TableView = TableView;
					}
				}
				ReloadData();
			}
		}

		/// <summary>
		/// The table's style, used when the table is made.
		/// </summary>
		public UITableViewStyle Style { get; set; }

		/// <summary>
		/// Whether the dialog has a search bar.
		/// </summary>
		public bool EnableSearch { get; set; }

		/// <summary>
		/// Whether the search bar stays hidden until the user scrolls to it.
		/// </summary>
		public bool AutoHideSearch { get; set; }

		/// <summary>
		/// Shows the root's rows afresh.
		/// </summary>
		public void ReloadData()
		{
			if (IsViewLoaded && TableView != null)
			{
				TableView.ReloadData();
			}
		}

		/// <summary>
		/// Makes the table in the dialog's style, fed by the root.
		/// </summary>
		public override void LoadView()
		{
			UITableView tableView = new UITableView(UIScreen.MainScreen.Bounds, Style);
			tableView.Source = CreateSizingSource(false);
			TableView = tableView;
			if (root != null)
			{
				root.TableView = tableView;
			}
		}

		/// <summary>
		/// The source that feeds the dialog's table; a subclass returns its own to handle more of the
		/// table's events.
		/// </summary>
		public virtual Source CreateSizingSource(bool unevenRows)
		{
			return new Source(this);
		}

		/// <summary>
		/// Feeds the table from the dialog's root and passes row taps to the elements.
		/// </summary>
		public class Source : UITableViewSource
		{
			readonly DialogViewController container;

			/// <summary>
			/// Creates the source for a dialog.
			/// </summary>
			public Source(DialogViewController container)
			{
				this.container = container;
			}

			/// <summary>
			/// The dialog's root.
			/// </summary>
			protected RootElement Root
			{
				get { return container.Root; }
			}

			/// <summary>
			/// One table section per root section.
			/// </summary>
			public override nint NumberOfSections(UITableView tableView)
			{
				return Root == null ? 0 : Root.Count;
			}

			/// <summary>
			/// One row per element of the section.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				return Root[section].Count;
			}

			/// <summary>
			/// The element's cell.
			/// </summary>
			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				return Root[indexPath.Section][indexPath.Row].GetCell(tableView);
			}

			/// <summary>
			/// Selects the tapped element.
			/// </summary>
			public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
			{
				Root[indexPath.Section][indexPath.Row].Selected(container, tableView, indexPath);
			}

			/// <summary>
			/// The section's caption.
			/// </summary>
			public override string TitleForHeader(UITableView tableView, nint section)
			{
				return Root[section].Caption;
			}

			/// <summary>
			/// The section's footer.
			/// </summary>
			public override string TitleForFooter(UITableView tableView, nint section)
			{
				return Root[section].Footer;
			}
		}
	}
}

// Stand-in of the MonoTouch.Dialog library: Element, the base of every row and section of a dialog.
using System;
using Foundation;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// Something shown in a dialog: a row, a section or a root.
	/// </summary>
	public class Element : IDisposable
	{
		/// <summary>
		/// Creates the element with its caption.
		/// </summary>
		public Element(string caption)
		{
			Caption = caption;
		}

		/// <summary>
		/// The text shown for the element.
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// The section or root the element is in.
		/// </summary>
		public Element Parent { get; set; }

		/// <summary>
		/// The name the element's cells are reused under: the element's type name.
		/// </summary>
		protected virtual NSString CellKey
		{
			get { return new NSString(GetType().Name); }
		}

		/// <summary>
		/// The cell that shows the element: its caption.
		/// </summary>
		public virtual UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Default, GetType().Name);
			cell.TextLabel.Text = Caption;
			return cell;
		}

		/// <summary>
		/// Called when the user taps the element's row.
		/// </summary>
		public virtual void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
		}

		/// <summary>
		/// The root the element is in, or null.
		/// </summary>
		internal RootElement GetRootElement()
		{
			for (Element parent = Parent; parent != null; parent = parent.Parent)
			{
				RootElement root = parent as RootElement;
				if (root != null)
				{
					return root;
				}
			}
			return null;
		}

		/// <summary>
		/// Releases the element.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases what the subclass holds.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

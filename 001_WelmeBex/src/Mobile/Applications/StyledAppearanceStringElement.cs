using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A caption and value row drawn in the table appearance of the app (see
	/// <see cref="TableViewUtilities.Appearance"/>), which it can redraw on its own.
	/// </summary>
	public class StyledAppearanceStringElement : StyledStringElement
	{
		/// <summary>
		/// Creates the row without a caption.
		/// </summary>
		public StyledAppearanceStringElement()
			: base((string)null)
		{
			this.setup();
		}

		/// <summary>
		/// Whether the row is being redrawn.
		/// </summary>
		protected bool Refreshing { get; set; }

		/// <summary>
		/// The timer of the next redraw, or null.
		/// </summary>
		protected NSTimer UpdateTimer { get; set; }

		/// <summary>
		/// Whether the row is still shown: it is in a root whose table is loaded.
		/// </summary>
		protected bool IsViewLoaded
		{
			get
			{
				RootElement root = this.GetImmediateRootElement();
				return root != null && root.TableView != null;
			}
		}

		/// <summary>
		/// Sets the row's colours from the table appearance; subclasses set their caption and value too.
		/// </summary>
		protected virtual void setup()
		{
			this.TextColor = TableViewUtilities.Appearance.CellTextColor;
		}

		/// <summary>
		/// The root of the section the row is in, or null.
		/// </summary>
		protected RootElement GetImmediateRootElement()
		{
			return this.Parent == null ? null : this.Parent.Parent as RootElement;
		}

		/// <summary>
		/// Redraws the table the row is in.
		/// </summary>
		protected void ReloadCell()
		{
			RootElement root = this.GetImmediateRootElement();
			if (root != null && root.TableView != null)
				root.TableView.ReloadData();
		}
	}
}

using System;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A titled dialog of one section, shown over a screen through <see cref="Popover"/>.
	/// </summary>
	public class DialogController : DialogViewController
	{
		/// <summary>
		/// The dialog with its title and section.
		/// </summary>
		public DialogController(string title, Section section) : base(new RootElement(title) { section })
		{
		}

		/// <summary>
		/// How the dialogs' rows are styled.
		/// </summary>
		public static CellStyler DefaultCellStyler { get; } = new CellStyler();

		/// <summary>
		/// Where the dialogs are shown over a screen.
		/// </summary>
		public static DialogPopover Popover { get; } = new DialogPopover();

		/// <summary>
		/// Whether the dialog's navigation bar hides the back button.
		/// </summary>
		public bool HidesBackButton
		{
			get { return this.NavigationItem.HidesBackButton; }
			set { this.NavigationItem.HidesBackButton = value; }
		}

		/// <summary>
		/// The style of the dialogs' rows.
		/// </summary>
		public sealed class CellStyler
		{
			/// <summary>
			/// The size of the rows' text: the system's label size.
			/// </summary>
			public nfloat ElementFontSize
			{
				get { return UIFont.LabelFontSize; }
			}
		}

		/// <summary>
		/// Shows a dialog over a screen, in a navigation bar with the dialog's buttons, until dismissed.
		/// </summary>
		public sealed class DialogPopover
		{
			private UIViewController shown;

			/// <summary>
			/// Shows the dialog over the screen.
			/// </summary>
			public void Present(UIViewController screen, DialogController dialog)
			{
				this.shown = new UINavigationController(dialog);
				screen.PresentViewController(this.shown, true, null);
			}

			/// <summary>
			/// Takes the dialog shown off the screen.
			/// </summary>
			public void Dismiss(bool animated)
			{
				UIViewController dialog = this.shown;
				this.shown = null;
				if (dialog != null)
					dialog.DismissViewController(animated, null);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A sheet of buttons, each a title with a detail line under it, opened from a bar button; a tap
	/// raises the tapped button's Clicked (the cancel button's) or the sheet's Clicked (any other).
	/// </summary>
	public class ActionSheet
	{
		#region Private fields

		private readonly List<ActionSheetButton> buttons = new List<ActionSheetButton>();

		#endregion

		#region Initialization

		/// <summary>
		/// A sheet opened from the bar button.
		/// </summary>
		public ActionSheet(UIBarButtonItem barButton)
		{
		}

		#endregion

		#region Public members

		/// <summary>
		/// The height of a row, room for the title and its detail.
		/// </summary>
		public float RowHeight { get; set; }

		/// <summary>
		/// The button that closes the sheet, shown last.
		/// </summary>
		public ActionSheetButton ActionSheetCancelButton { get; set; }

		/// <summary>
		/// Raised with the button tapped, for any button but the cancel button.
		/// </summary>
		public event EventHandler<ActionSheetClickedEventArgs> Clicked;

		/// <summary>
		/// Adds a button below those added before.
		/// </summary>
		public void Add(ActionSheetButton button)
		{
			this.buttons.Add(button);
		}

		/// <summary>
		/// Puts the sheet over the view.
		/// </summary>
		public void ShowInView(UIView view)
		{
			string[] titles = this.buttons.Select(b => string.IsNullOrEmpty(b.Detail) ? b.Text : b.Text + "\n" + b.Detail).ToArray();
			var sheet = new UIActionSheet(null, null, this.ActionSheetCancelButton == null ? null : this.ActionSheetCancelButton.Text, null, titles);
			sheet.WillDismiss += (sender, e) =>
			{
				if (e.ButtonIndex < this.buttons.Count)
				{
					this.Clicked?.Invoke(this, new ActionSheetClickedEventArgs(this.buttons[(int)e.ButtonIndex]));
				}
				else
				{
					this.ActionSheetCancelButton.OnClicked();
				}
			};
			sheet.ShowInView(view);
		}

		#endregion
	}
}

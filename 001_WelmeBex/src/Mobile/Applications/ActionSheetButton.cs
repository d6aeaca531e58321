using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A button of an <see cref="ActionSheet"/>: its title and the detail line under it.
	/// </summary>
	public class ActionSheetButton
	{
		/// <summary>
		/// The title.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The line under the title.
		/// </summary>
		public string Detail { get; set; }

		/// <summary>
		/// The style of the sheet the button closes.
		/// </summary>
		public UIActionSheetStyle ButtonStyle { get; set; }

		/// <summary>
		/// Raised when the button is tapped (the cancel button of a sheet).
		/// </summary>
		public event EventHandler Clicked;

		internal void OnClicked()
		{
			this.Clicked?.Invoke(this, EventArgs.Empty);
		}
	}
}

using System;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Shared
{
	/// <summary>
	/// An alert that shows what a task in progress is doing, with a Cancel button that asks the task to stop.
	/// </summary>
	internal sealed class ActionDialog : UIAlertView
	{
		#region Private fields

		private volatile bool cancel;

		#endregion

		#region Internal properties

		/// <summary>
		/// Whether the user tapped Cancel.
		/// </summary>
		internal bool Cancel
		{
			get { return this.cancel; }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Shows the dialog with its title (may be null) and message, then runs opened on the main thread.
		/// </summary>
		internal void OpenDialog(ViewModel viewModel, string message, string title, Action opened)
		{
			this.Title = title;
			this.Message = message;
			this.AddButton(Localizer.S("Cancel"));
			this.Clicked += (sender, e) => this.cancel = true;
			viewModel.AppModel.ExecuteOnMainThread(() =>
			{
				this.Show();
				opened();
			});
		}

		/// <summary>
		/// Shows message in the dialog.
		/// </summary>
		internal void SetMessageAndActivity(ActionDialog dialog, string message)
		{
			this.InvokeOnMainThread(() => dialog.Message = message);
		}

		#endregion
	}
}

using System;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Where the status display does its work: the main thread, and the view that shows its errors.
	/// </summary>
	internal partial class StatusDisplay
	{
		#region Private methods

		/// <summary>
		/// Runs the action on the main thread and waits for it.
		/// </summary>
		private static void InvokeOnMainThread(Action action)
		{
			ThreadHelper.SyncExecute(action);
		}

		/// <summary>
		/// Runs the action on the main thread and waits for it; should it fail, the failure goes to the app's log
		/// and the user sees title and message.
		/// </summary>
		private static void InvokeOnMainThread(string title, string message, Action action)
		{
			ThreadHelper.SyncExecute(() =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					Global.LogHandler.Log(LogLevels.WARNING, "{0}: {1} ({2})", title, message, ex);
					DialogHelper.Instance.ShowNotification(title, message, "OK");
				}
			});
		}

		/// <summary>
		/// The view that shows errors: the one registered, else the screen in the foreground.
		/// </summary>
		private IDialogDisplay GetDisplay()
		{
			return this.communicationErrorViewer ?? CrossPlatformEventManager.CurrentApplicationForegroundView;
		}

		#endregion
	}
}

using System;
using Foundation;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Work run on the main thread whose failure is caught: written to the app's log, or also shown to the user.
	/// </summary>
	internal static class NSObjectExtensions
	{
		/// <summary>
		/// Runs the work on the main thread and waits for it; an exception it throws is written to the app's log.
		/// </summary>
		internal static void InvokeOnMainThreadLogError(this NSObject dispatcher, Action work)
		{
			dispatcher.InvokeOnMainThread(() =>
			{
				try
				{
					work();
				}
				catch (Exception ex)
				{
					Global.LogHandler.Log(LogLevels.WARNING, "Main thread work failed: {0}", ex);
				}
			});
		}

		/// <summary>
		/// Runs the work on the main thread and waits for it; an exception it throws is written to the app's log and
		/// its message is shown to the user.
		/// </summary>
		internal static void InvokeOnMainThreadDisplayError(this NSObject dispatcher, Action work)
		{
			dispatcher.InvokeOnMainThread(() =>
			{
				try
				{
					work();
				}
				catch (Exception ex)
				{
					Global.LogHandler.Log(LogLevels.WARNING, "Main thread work failed: {0}", ex);
					CrossPlatformEventManager.CurrentApplicationForegroundView.ShowErrorDialog(ex.Message);
				}
			});
		}
	}
}

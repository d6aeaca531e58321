using System;
using System.Diagnostics;
using System.Threading;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// Work on threads of its own, and waits.
	/// </summary>
	internal static class ThreadHelpers
	{
		/// <summary>
		/// Waits until the condition holds or the seconds have passed, checking it every tenth of a second.
		/// </summary>
		internal static bool WaitUntilTrueOrTimeout(Func<bool> condition, int seconds)
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (!condition())
			{
				if (waited.Elapsed.TotalSeconds >= seconds)
					return false;
				Thread.Sleep(100);
			}
			return true;
		}

		/// <summary>
		/// Runs the work with the parameter on a background thread of its own; an exception it throws is written
		/// to the log instead of ending the app.
		/// </summary>
		internal static void ExceptionHandlingSafeThreadStart(ParameterizedThreadStart work, object parameter, IStatusLog statusLog)
		{
			Thread thread = new Thread(state =>
			{
				try
				{
					work(state);
				}
				catch (Exception ex)
				{
					statusLog.AddExceptionInfoToLog(ex);
				}
			});
			thread.IsBackground = true;
			thread.Start(parameter);
		}
	}
}

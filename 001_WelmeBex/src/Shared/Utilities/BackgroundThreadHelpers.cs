using System;
using System.Threading.Tasks;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// Work run later, off the main thread.
	/// </summary>
	internal static class BackgroundThreadHelpers
	{
		/// <summary>
		/// Runs the action on a background thread once the seconds have passed.
		/// </summary>
		internal static void ScheduleDelayed(int seconds, Action action)
		{
			Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(delay => action());
		}
	}
}

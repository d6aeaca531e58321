using System;
using Foundation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Runs work on the main thread later.
	/// </summary>
	public static class GCD
	{
		/// <summary>
		/// Runs the action on the main thread after the delay in milliseconds; it is given the timer that
		/// ran it.
		/// </summary>
		public static void PreformActionAfterDelay(int milliseconds, Action<NSTimer> action)
		{
			NSTimer.CreateScheduledTimer(milliseconds / 1000.0, action);
		}
	}
}

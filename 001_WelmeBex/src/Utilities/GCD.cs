using System;
using CoreFoundation;
using Foundation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Work handed to the platform's dispatch queues and timers.
	/// </summary>
	public static class GCD
	{
		/// <summary>
		/// Queues the work for the main thread and returns at once.
		/// </summary>
		public static void RunOnMainThread(Action work)
		{
			DispatchQueue.MainQueue.DispatchAsync(work);
		}

		/// <summary>
		/// Runs the action on the main thread after the delay in milliseconds; it is given the timer that
		/// ran it.
		/// </summary>
		public static void PerformActionAfterDelay(int milliseconds, Action<NSTimer> action)
		{
			NSTimer.CreateScheduledTimer(milliseconds / 1000.0, action);
		}
	}
}

using System;
using CoreFoundation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Work handed to the platform's dispatch queues.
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
	}
}

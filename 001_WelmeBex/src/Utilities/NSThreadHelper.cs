using System;
using Foundation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Work for the main (user interface) thread.
	/// </summary>
	public static class NSThreadHelper
	{
		/// <summary>
		/// Runs the action on the main thread and returns once it ran.
		/// </summary>
		public static void PerformUIThreadNow(Action action)
		{
			new NSObject().InvokeOnMainThread(action);
		}
	}
}

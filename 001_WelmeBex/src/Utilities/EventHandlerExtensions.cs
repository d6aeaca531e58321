using System;
using CoreFoundation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Ways of raising events.
	/// </summary>
	public static class EventHandlerExtensions
	{
		/// <summary>
		/// Raises the event on the main thread (queued there), from <paramref name="sender"/> with empty arguments;
		/// nothing happens when the event has no handler.
		/// </summary>
		public static void ProcInMainThread(this EventHandler handler, object sender)
		{
			if (handler != null)
				DispatchQueue.MainQueue.DispatchAsync(() => handler(sender, EventArgs.Empty));
		}
	}
}

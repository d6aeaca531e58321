using System;
using Foundation;

namespace WelmeBex.Utilities.Reflection
{
	/// <summary>
	/// Raises events from any thread to handlers that work on the user interface.
	/// </summary>
	public static class EventHandlerHelpers
	{
		/// <summary>
		/// When the event has handlers, calls them on the main thread with the arguments (the sender and the
		/// event's arguments), and returns once they ran.
		/// </summary>
		public static void CallBackgroundThreadUIEventHandlerIfRegistered(Delegate handler, object[] args)
		{
			if (handler == null)
				return;

			new NSObject().InvokeOnMainThread(() => handler.DynamicInvoke(args));
		}
	}
}

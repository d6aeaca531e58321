// Stand-in of iOS's CoreFoundation.DispatchQueue (host): the main queue posts to the main thread.
using System;
using Foundation;

namespace CoreFoundation
{
	/// <summary>
	/// A queue of work.
	/// </summary>
	public class DispatchQueue
	{
		static readonly DispatchQueue mainQueue = new DispatchQueue();

		DispatchQueue()
		{
		}

		/// <summary>
		/// The queue whose work runs on the main thread.
		/// </summary>
		public static DispatchQueue MainQueue
		{
			get { return mainQueue; }
		}

		/// <summary>
		/// Queues the action and returns at once.
		/// </summary>
		public void DispatchAsync(Action action)
		{
			MainThreadQueue.Post(action);
		}
	}
}

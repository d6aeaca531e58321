// Stand-in of iOS's Foundation.NSThread and NSAction (host): work on a thread of its own, and whether the caller runs on the main thread.
using System.Threading;

namespace Foundation
{
	/// <summary>
	/// Work without arguments or result.
	/// </summary>
	public delegate void NSAction();

	/// <summary>
	/// A background thread running one action.
	/// </summary>
	public class NSThread : NSObject
	{
		readonly Thread thread;

		/// <summary>
		/// Creates the thread for action (not started).
		/// </summary>
		public NSThread(NSAction action)
		{
			thread = new Thread(() => action()) { IsBackground = true };
		}

		/// <summary>
		/// Whether the calling thread is the main thread (the host's main loop).
		/// </summary>
		public static bool IsMain
		{
			get { return MainThreadQueue.IsMainThread; }
		}

		/// <summary>
		/// Starts the thread.
		/// </summary>
		public void Start()
		{
			thread.Start();
		}
	}
}

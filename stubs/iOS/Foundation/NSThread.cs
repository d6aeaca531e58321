// Stand-in of iOS's Foundation.NSThread (host): tells whether the caller runs on the main thread.
namespace Foundation
{
	/// <summary>
	/// A thread of execution.
	/// </summary>
	public class NSThread : NSObject
	{
		/// <summary>
		/// Whether the calling thread is the main thread (the host's main loop).
		/// </summary>
		public static bool IsMain
		{
			get { return MainThreadQueue.IsMainThread; }
		}
	}
}

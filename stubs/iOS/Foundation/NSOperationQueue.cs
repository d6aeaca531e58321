// Stand-in of iOS's Foundation.NSOperationQueue (host): a queue that runs its operations one after another on a background thread.
using System;
using System.Threading.Tasks;

namespace Foundation
{
	/// <summary>
	/// A queue of operations, run in the order added, one at a time, off the main thread.
	/// </summary>
	public class NSOperationQueue : NSObject
	{
		readonly object sync = new object();
		Task last = Task.CompletedTask;

		/// <summary>
		/// Adds an operation; it runs after those added before it.
		/// </summary>
		public void AddOperation(Action operation)
		{
			lock (sync)
			{
				last = last.ContinueWith(previous => operation(), TaskScheduler.Default);
			}
		}
	}
}

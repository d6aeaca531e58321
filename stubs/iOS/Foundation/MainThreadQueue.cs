// Stand-in of iOS's main run loop (host): the one queue of work that runs on the main thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation
{
	/// <summary>
	/// Work posted to the main thread. Until a thread claims the main role (the host does at
	/// launch), work runs at once on the posting thread.
	/// </summary>
	internal static class MainThreadQueue
	{
		static readonly object gate = new object();
		static readonly Queue<Action> work = new Queue<Action>();
		static Thread mainThread;
		static bool signaled;

		/// <summary>
		/// Whether the calling thread is the main thread (or no thread has claimed it yet).
		/// </summary>
		internal static bool IsMainThread
		{
			get
			{
				Thread main = mainThread;
				return main == null || main == Thread.CurrentThread;
			}
		}

		/// <summary>
		/// Makes the calling thread the main thread, with the main thread's synchronization context, and drops work
		/// queued before.
		/// </summary>
		internal static void Claim()
		{
			lock (gate)
			{
				mainThread = Thread.CurrentThread;
				work.Clear();
				signaled = false;
			}
			SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext());
		}

		/// <summary>
		/// Gives up the main role: later work runs at once on the posting thread.
		/// </summary>
		internal static void Release()
		{
			lock (gate)
			{
				mainThread = null;
				work.Clear();
				signaled = false;
			}
			if (SynchronizationContext.Current is MainThreadSynchronizationContext)
			{
				SynchronizationContext.SetSynchronizationContext(null);
			}
		}

		/// <summary>
		/// Queues work for the main thread and returns at once.
		/// </summary>
		internal static void Post(Action action)
		{
			if (action == null)
			{
				return;
			}
			lock (gate)
			{
				if (mainThread != null)
				{
					work.Enqueue(action);
					Monitor.PulseAll(gate);
					return;
				}
			}
			action();
		}

		/// <summary>
		/// Runs work on the main thread: inline when called there, else queued and waited for.
		/// </summary>
		internal static void Invoke(Action action)
		{
			if (action == null)
			{
				return;
			}
			if (IsMainThread)
			{
				action();
				return;
			}
			using (ManualResetEventSlim done = new ManualResetEventSlim(false))
			{
				Post(() =>
				{
					try
					{
						action();
					}
					finally
					{
						done.Set();
					}
				});
				done.Wait();
			}
		}

		/// <summary>
		/// Runs the queued work, including work queued meanwhile; returns how many items ran.
		/// </summary>
		internal static int RunPending()
		{
			int count = 0;
			while (true)
			{
				Action next;
				lock (gate)
				{
					if (work.Count == 0)
					{
						return count;
					}
					next = work.Dequeue();
				}
				next();
				count++;
			}
		}

		/// <summary>
		/// Wakes a thread waiting in WaitForWork.
		/// </summary>
		internal static void Signal()
		{
			lock (gate)
			{
				signaled = true;
				Monitor.PulseAll(gate);
			}
		}

		/// <summary>
		/// Waits until work is queued, Signal is called or the timeout passes.
		/// </summary>
		internal static void WaitForWork(TimeSpan timeout)
		{
			DateTime deadline = DateTime.UtcNow + timeout;
			lock (gate)
			{
				while (work.Count == 0 && !signaled)
				{
					TimeSpan left = deadline - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
					{
						break;
					}
					Monitor.Wait(gate, left);
				}
				signaled = false;
			}
		}
	}
}

// Stand-in of iOS's Foundation.NSObject (host): the base of every native-backed class.
using System;

namespace Foundation
{
	/// <summary>
	/// Base class of the objects that stand for native ones.
	/// </summary>
	public class NSObject : IDisposable
	{
		/// <summary>
		/// Creates the object.
		/// </summary>
		public NSObject()
		{
		}

		/// <summary>
		/// Creates the object for an existing native handle.
		/// </summary>
		public NSObject(IntPtr handle)
		{
			Handle = handle;
		}

		/// <summary>
		/// The native handle the object was made for (zero when made here).
		/// </summary>
		public IntPtr Handle { get; private set; }

		/// <summary>
		/// Runs the action on the main thread and waits for it: inline when already there.
		/// </summary>
		public void InvokeOnMainThread(Action action)
		{
			MainThreadQueue.Invoke(action);
		}

		/// <summary>
		/// Queues the action for the main thread and returns at once.
		/// </summary>
		public void BeginInvokeOnMainThread(Action action)
		{
			MainThreadQueue.Post(action);
		}

		/// <summary>
		/// Runs the action on a background thread and returns at once.
		/// </summary>
		public void InvokeInBackground(Action action)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(state => action());
		}

		/// <summary>
		/// Releases the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases what the subclass holds.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

// Stand-in of the main thread's synchronization context that Xamarin.iOS installs (host): work sent to it runs on the main thread.
using System.Threading;

namespace Foundation
{
	/// <summary>
	/// The main thread's synchronization context: posted work is queued for the main thread, sent work runs there
	/// and is waited for.
	/// </summary>
	internal sealed class MainThreadSynchronizationContext : SynchronizationContext
	{
		public override void Post(SendOrPostCallback d, object state)
		{
			MainThreadQueue.Post(() => d(state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			MainThreadQueue.Invoke(() => d(state));
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}
	}
}

// Stand-in of iOS's Foundation.NSTimer (host): a timer whose work runs on the main-thread queue.
using System;
using System.Threading;

namespace Foundation
{
	/// <summary>
	/// Runs work once on the main thread after a delay.
	/// </summary>
	public class NSTimer : NSObject
	{
		Timer timer;

		/// <summary>
		/// Schedules the action to run once on the main thread after the given seconds.
		/// </summary>
		public static NSTimer CreateScheduledTimer(double seconds, Action<NSTimer> action)
		{
			NSTimer scheduled = new NSTimer();
			scheduled.timer = new Timer(state =>
			{
				scheduled.timer.Dispose();
				MainThreadQueue.Post(() => action(scheduled));
			}, null, TimeSpan.FromSeconds(seconds), Timeout.InfiniteTimeSpan);
			return scheduled;
		}
	}
}

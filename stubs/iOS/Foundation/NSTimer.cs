// Stand-in of iOS's Foundation.NSTimer (host): fires on the main thread until invalidated.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation
{
	/// <summary>
	/// Runs an action on the main thread after an interval, once or repeatedly. The host stops
	/// every timer when it forgets the running app.
	/// </summary>
	public class NSTimer : NSObject
	{
		static readonly List<NSTimer> running = new List<NSTimer>();

		readonly Timer timer;

		NSTimer(double seconds, bool repeats, Action<NSTimer> action)
		{
			TimeSpan interval = TimeSpan.FromSeconds(Math.Max(seconds, 0.001));
			lock (running)
			{
				running.Add(this);
			}
			timer = new Timer(_ => MainThreadQueue.Post(() =>
			{
				if (!IsValid)
				{
					return;
				}
				if (!repeats)
				{
					Invalidate();
				}
				action(this);
			}), null, interval, repeats ? interval : Timeout.InfiniteTimeSpan);
		}

		/// <summary>
		/// A timer that runs the action once, after the interval in seconds.
		/// </summary>
		public static NSTimer CreateScheduledTimer(double seconds, Action<NSTimer> action)
		{
			return new NSTimer(seconds, false, action);
		}

		/// <summary>
		/// A timer that runs the action after the interval in seconds, once or (repeats) every interval until
		/// invalidated.
		/// </summary>
		public static NSTimer CreateScheduledTimer(double seconds, bool repeats, Action<NSTimer> action)
		{
			return new NSTimer(seconds, repeats, action);
		}

		/// <summary>
		/// A timer that runs the action every interval (in seconds) until invalidated.
		/// </summary>
		public static NSTimer CreateRepeatingScheduledTimer(double seconds, Action<NSTimer> action)
		{
			return new NSTimer(seconds, true, action);
		}

		/// <summary>
		/// Whether the timer will still fire.
		/// </summary>
		public bool IsValid
		{
			get
			{
				lock (running)
				{
					return running.Contains(this);
				}
			}
		}

		/// <summary>
		/// Stops the timer.
		/// </summary>
		public void Invalidate()
		{
			lock (running)
			{
				running.Remove(this);
			}
			timer.Dispose();
		}

		/// <summary>
		/// Stops every timer (the host forgets the running app).
		/// </summary>
		internal static void InvalidateAll()
		{
			NSTimer[] timers;
			lock (running)
			{
				timers = running.ToArray();
			}
			foreach (NSTimer t in timers)
			{
				t.Invalidate();
			}
		}
	}
}

using System;
using System.Diagnostics;
using System.Threading.Tasks;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Runs the screens' work in order: user-interface actions on the main thread, and blocking scan tool
	/// work on a background thread, one piece after the other, each handing its result to the main thread.
	/// </summary>
	public static class ActionQueue
	{
		private static readonly object sync = new object();
		private static Task blockingWork = Task.CompletedTask;

		/// <summary>
		/// Queues an action for the main thread, after those queued before it.
		/// </summary>
		public static void QueueSynchAction(Action action)
		{
			UIApplication.SharedApplication.BeginInvokeOnMainThread(action);
		}

		/// <summary>
		/// Queues blocking work for the background, after the work queued before it. The work hands its
		/// result to the action it is given, which passes it to <paramref name="completed"/> on the main thread.
		/// </summary>
		public static void Block<T>(Action<Action<T>> work, Action<T> completed)
		{
			lock (sync)
			{
				blockingWork = blockingWork.ContinueWith(previous =>
				{
					try
					{
						work(result => QueueSynchAction(() => completed(result)));
					}
					catch (Exception ex)
					{
						Trace.WriteLine("Queued work failed: " + ex);
					}
				}, TaskScheduler.Default);
			}
		}

		/// <summary>
		/// Shows the progress of an operation expected to last <paramref name="duration"/>, of which the
		/// fraction <paramref name="start"/> is done; it goes when the rest of the time is up, or when the
		/// handle is disposed or its operation canceled.
		/// </summary>
		public static ProgressHandle AddProgressAction(float start, TimeSpan duration)
		{
			return new ProgressHandle(Localizer.S("Please wait..."), TimeSpan.FromTicks((long)(duration.Ticks * (1 - start))));
		}

		/// <summary>
		/// Shows the progress of an operation expected to last <paramref name="seconds"/> (see
		/// <see cref="AddProgressAction(float, TimeSpan)"/>).
		/// </summary>
		public static ProgressHandle AddProgressAction(float start, double seconds)
		{
			return AddProgressAction(start, TimeSpan.FromSeconds(seconds));
		}
	}
}

using System;
using UIKit;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Keeps one background task open while the app is in the background, so that the work in progress
	/// (such as closing the connection) can finish; the task ends when the app comes back, or when the
	/// system says the time is up.
	/// </summary>
	public sealed class BackgroundTaskManager
	{
		#region Private fields

		private readonly object sync = new object();
		private nint taskId = -1;

		#endregion

		#region Public methods

		/// <summary>
		/// Opens the background task, unless one is open already.
		/// </summary>
		public void BeginBackgroundTask()
		{
			lock (this.sync)
			{
				if (this.taskId < 0)
					this.taskId = UIApplication.SharedApplication.BeginBackgroundTask(this.EndBackgroundTask);
			}
		}

		/// <summary>
		/// Ends the background task, if one is open.
		/// </summary>
		public void EndBackgroundTask()
		{
			lock (this.sync)
			{
				if (this.taskId < 0)
					return;
				UIApplication.SharedApplication.EndBackgroundTask(this.taskId);
				this.taskId = -1;
			}
		}

		#endregion
	}
}

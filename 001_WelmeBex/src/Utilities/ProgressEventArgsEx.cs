using System;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// How far a task has come.
	/// </summary>
	public sealed class ProgressEventArgsEx<T> : EventArgs
	{
		#region Initialization

		/// <summary>
		/// Arguments with the task's progress.
		/// </summary>
		public ProgressEventArgsEx(T progress)
		{
			this.Progress = progress;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The task's progress.
		/// </summary>
		public T Progress { get; }

		#endregion
	}
}

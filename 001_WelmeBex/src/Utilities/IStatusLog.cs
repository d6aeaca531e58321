using System;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Where a part of the app writes what it does (the app's status display).
	/// </summary>
	public interface IStatusLog
	{
		/// <summary>
		/// Writes a detail of interest while debugging.
		/// </summary>
		void Debug(string message);

		/// <summary>
		/// Writes what was done.
		/// </summary>
		void Info(string message);

		/// <summary>
		/// Writes what went wrong.
		/// </summary>
		void Error(string message);

		/// <summary>
		/// Writes the message.
		/// </summary>
		void AddToLog(string message);

		/// <summary>
		/// Writes the exception, with its stack.
		/// </summary>
		void AddExceptionInfoToLog(Exception exception);

		/// <summary>
		/// Reports a status message.
		/// </summary>
		void AddMessage(string message);

		/// <summary>
		/// Records an error.
		/// </summary>
		void LogError(Exception ex);

		/// <summary>
		/// Writes a line to the debug log.
		/// </summary>
		void AddDebugMessage(string message);
	}
}

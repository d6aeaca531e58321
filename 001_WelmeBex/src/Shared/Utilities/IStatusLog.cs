using System;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// Where the app's parts report what happens: status messages, errors and debug lines.
	/// </summary>
	internal interface IStatusLog
	{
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

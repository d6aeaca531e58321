using System;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Collects what went wrong in the app into its log.
	/// </summary>
	internal static class DataCollector
	{
		/// <summary>
		/// Writes the exception (type, message and stack trace) to the app's log.
		/// </summary>
		internal static void LogError(Exception exception)
		{
			Global.LogHandler.Log(LogLevels.WARNING, "{0}", exception);
		}
	}
}

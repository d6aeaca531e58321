using WelmeBex.Utilities;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// The app's files and its log.
	/// </summary>
	internal static class FileUtilities
	{
		/// <summary>
		/// Writes the message to the app's log.
		/// </summary>
		internal static void WriteToLog(string message)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, message);
		}
	}
}

using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Paths of the app's files.
	/// </summary>
	public static class CoreConvert
	{
		/// <summary>
		/// The path of a file of the app's data (Documents).
		/// </summary>
		public static string GetDocumentPath(string fileName)
		{
			return Path.Combine(ApplicationPaths.ApplicationDataPath, fileName);
		}

		/// <summary>
		/// The path of the app's log file (where logged adapter traffic goes).
		/// </summary>
		public static string GetLoggingFilePath()
		{
			return Global.LogHandler.FilePath;
		}
	}
}

using System;
using System.IO;
using System.Threading.Tasks;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's downloadable database. A download is saved beside the database as a temporary file and
	/// put in the database's place the next time the app becomes active, when nothing reads it.
	/// </summary>
	internal static class DownloadDatabase
	{
		#region Internal properties

		/// <summary>
		/// The database: Database.sqlite in the app's data folder.
		/// </summary>
		internal static string DatabasePath
		{
			get
			{
				return Path.Combine(ApplicationPaths.ApplicationDataPath, "Database.sqlite");
			}
		}

		/// <summary>
		/// Where a download is saved until it is installed: the database's path with ".download" added.
		/// </summary>
		internal static string DownloadedTempPath
		{
			get
			{
				return DatabasePath + ".download";
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// In the background, moves a downloaded database (if there is one) over the database; a failure is
		/// logged and leaves the download for the next time.
		/// </summary>
		internal static Task InitializeDatabaseFromDownloadedTempAsync()
		{
			return Task.Run(() =>
			{
				if (!File.Exists(DownloadedTempPath))
					return;
				try
				{
					File.Move(DownloadedTempPath, DatabasePath, true);
					Global.LogHandler.Log(LogLevels.INFORMATION, "Installed the downloaded database.");
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					Global.LogHandler.Log(LogLevels.WARNING, "Installing the downloaded database failed: {0}", ex.Message);
				}
			});
		}

		#endregion
	}
}

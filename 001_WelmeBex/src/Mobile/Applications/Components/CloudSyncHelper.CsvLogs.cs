using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The upload of the CSV logs that the logging manager finishes.
	/// </summary>
	internal abstract partial class CloudSyncHelper
	{
		/// <summary>
		/// Uploads the finished log, when this helper syncs CSV logs.
		/// </summary>
		private void LoggingManager_CsvLogFileCompleted(object sender, CsvLogFileCompletedEventArgs e)
		{
			if (this.SyncCsvLogs)
				this.UploadCsvLogFile(e.LogEntry, e.LogFilePath);
		}
	}
}

using System;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// Writes the CSV data logs of single items: each log has a text file of the same name beside it, and
	/// <see cref="CsvLogFileCompleted"/> tells when a log is finished.
	/// </summary>
	public sealed class CsvLoggingManager
	{
		#region Public constants

		/// <summary>
		/// The extension of the text file beside each CSV log.
		/// </summary>
		public const string TextLogFileExtension = ".txt";

		#endregion

		#region Events

		/// <summary>
		/// Raised when a CSV log is finished, with its item and path.
		/// </summary>
		public event EventHandler<CsvLogFileCompletedEventArgs> CsvLogFileCompleted;

		#endregion

		#region Internal methods

		/// <summary>
		/// Tells that the CSV log at the path, of the entry's items, is finished.
		/// </summary>
		internal void OnCsvLogFileCompleted(CSVLogEntry logEntry, string logFilePath)
		{
			EventHandler<CsvLogFileCompletedEventArgs> handler = this.CsvLogFileCompleted;
			if (handler != null)
				handler(this, new CsvLogFileCompletedEventArgs { LogEntry = logEntry, LogFilePath = logFilePath });
		}

		#endregion
	}

	/// <summary>
	/// A finished CSV log: its item and its path.
	/// </summary>
	public sealed class CsvLogFileCompletedEventArgs : EventArgs
	{
		#region Public properties

		/// <summary>
		/// The item the log was written for.
		/// </summary>
		public CSVLogEntry LogEntry { get; set; }

		/// <summary>
		/// The path of the CSV log.
		/// </summary>
		public string LogFilePath { get; set; }

		#endregion
	}

	/// <summary>
	/// The app's CSV logging manager.
	/// </summary>
	public static class CsvLoggingManagerSupplements
	{
		#region Public properties

		/// <summary>
		/// The CSV logging manager: the data logs of the vehicles (<see cref="VehicleManagement.Vehicle.EndCSVLog"/>)
		/// tell it when they are finished.
		/// </summary>
		public static CsvLoggingManager LoggingManager { get; set; } = new CsvLoggingManager();

		#endregion
	}
}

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
	/// The app's CSV logging manager, once the CSV logging has created it (null until then).
	/// </summary>
	public static class CsvLoggingManagerSupplements
	{
		#region Public properties

		/// <summary>
		/// The CSV logging manager; null until the CSV logging sets it.
		/// </summary>
		public static CsvLoggingManager LoggingManager { get; set; }

		#endregion
	}
}

using System;
using System.Globalization;
using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Writes the app's log: one line per message, with the local time, the level and the text,
	/// appended to a file. Messages below the handler's level are dropped. When the file grows past
	/// a megabyte it is moved aside (one older file is kept) and a new one is started.
	/// </summary>
	public class LogHandler
	{
		#region Private constants

		private const string LogFolderName = "Logs";
		private const string LogFileName = "Application.log";
		private const string PreviousLogFileSuffix = ".1";
		private const long MaximumFileLength = 1024 * 1024;
		private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss.fff";

		#endregion

		#region Private fields

		private static readonly Lazy<LogHandler> instance = new Lazy<LogHandler>(() =>
			new LogHandler(Path.Combine(ApplicationPaths.CachesPath, LogFolderName, LogFileName), LogLevels.INFORMATION));

		private readonly object writeLock = new object();
		private readonly string filePath;
		private LogLevels level;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a handler that appends to the file at filePath (its folder is created on the
		/// first write) and keeps the messages at or above level.
		/// </summary>
		public LogHandler(string filePath, LogLevels level)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentException("A log file path is required.", nameof(filePath));

			this.filePath = filePath;
			this.level = level;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The app's log: Logs/Application.log in the app's caches folder, at the INFORMATION level.
		/// </summary>
		public static LogHandler Instance
		{
			get
			{
				return instance.Value;
			}
		}

		/// <summary>
		/// The file the handler appends to.
		/// </summary>
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
		}

		/// <summary>
		/// The lowest level written; messages below it are dropped.
		/// </summary>
		public LogLevels Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Writes a line with the message at the given level, unless the level is below the
		/// handler's. With arguments, format is a composite format string filled in with them;
		/// without, it is written as it is (braces and all).
		/// </summary>
		public void Log(LogLevels level, string format, params object[] args)
		{
			if (level < this.level)
				return;

			string line = string.Format(CultureInfo.InvariantCulture, "{0} [{1}] {2}",
				DateTime.Now.ToString(TimestampFormat, CultureInfo.InvariantCulture), level, formatMessage(format, args));

			lock (this.writeLock)
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.filePath)));
					this.moveAsideIfFull();
					File.AppendAllText(this.filePath, line + Environment.NewLine);
				}
				catch (IOException)
				{
					// A log that cannot be written must not stop the app; the line is lost.
				}
				catch (UnauthorizedAccessException)
				{
					// As above: no permission to write the log folder.
				}
			}
		}

		#endregion

		#region Private methods

		private static string formatMessage(string format, object[] args)
		{
			if (format == null)
				return string.Empty;

			if (args == null || args.Length == 0)
				return format;

			try
			{
				return string.Format(CultureInfo.InvariantCulture, format, args);
			}
			catch (FormatException)
			{
				// A message whose placeholders do not match its arguments is still worth keeping.
				return format + " " + string.Join(", ", args);
			}
		}

		private void moveAsideIfFull()
		{
			FileInfo file = new FileInfo(this.filePath);

			if (!file.Exists || file.Length < MaximumFileLength)
				return;

			File.Move(this.filePath, this.filePath + PreviousLogFileSuffix, true);
		}

		#endregion
	}
}

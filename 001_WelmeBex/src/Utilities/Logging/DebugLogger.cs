using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The debug log the user can switch on: while enabled, it writes timestamped lines to
	/// debug.log in a folder of its own (named after the time of its first line) inside the debug
	/// folder, so clearing the debug folder's subfolders clears the logs. While disabled, lines
	/// are dropped.
	/// </summary>
	public sealed partial class DebugLogger : IDisposable
	{
		#region Private constants

		private const string LogFileName = "debug.log";
		private const string SessionFolderFormat = "yyyyMMdd-HHmmss";
		private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss.fff";

		#endregion

		#region Private fields

		private readonly object writeLock = new object();
		private readonly string directory;
		private string sessionDirectory;
		private StreamWriter writer;
		private bool enabled;
		private bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a disabled logger whose logs go in folders inside directory.
		/// </summary>
		public DebugLogger(string directory)
		{
			if (string.IsNullOrEmpty(directory))
				throw new ArgumentException("A debug folder is required.", nameof(directory));

			this.directory = directory;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Whether lines are written. Switching it off closes the log file.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				lock (this.writeLock)
				{
					this.enabled = value;

					if (!value)
						this.closeWriter();
				}
			}
		}

		/// <summary>
		/// The file of this logger's lines, or null before the first line.
		/// </summary>
		public string FilePath
		{
			get
			{
				lock (this.writeLock)
				{
					return this.sessionDirectory == null ? null : Path.Combine(this.sessionDirectory, LogFileName);
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Writes a debug message.
		/// </summary>
		public void LogDebug(string message)
		{
			this.write("DEBUG", message);
		}

		/// <summary>
		/// Writes an exception: its type, message and stack trace, and those of its inner
		/// exceptions.
		/// </summary>
		public void LogException(Exception exception)
		{
			this.write("EXCEPTION", exception == null ? "(no exception)" : exception.ToString());
		}

		/// <summary>
		/// Writes the state of preferences, one line each, given as (group, name, value).
		/// </summary>
		public void LogPreferences(IEnumerable<Tuple<string, string, string>> preferences)
		{
			if (preferences == null)
				return;

			foreach (Tuple<string, string, string> preference in preferences)
				this.write("PREFERENCE", string.Format(CultureInfo.InvariantCulture, "{0}.{1} = {2}", preference.Item1, preference.Item2, preference.Item3));
		}

		/// <summary>
		/// Closes the log file; nothing is written after this.
		/// </summary>
		public void Dispose()
		{
			lock (this.writeLock)
			{
				this.disposed = true;
				this.closeWriter();
			}
		}

		#endregion

		#region Private methods

		private void write(string kind, string message)
		{
			lock (this.writeLock)
			{
				if (!this.enabled || this.disposed)
					return;

				try
				{
					this.openWriter();
					this.writer.WriteLine("{0} [{1}] {2}", DateTime.Now.ToString(TimestampFormat, CultureInfo.InvariantCulture), kind, message);
				}
				catch (IOException)
				{
					// A debug log that cannot be written must not stop the app; the line is lost.
					this.closeWriter();
				}
				catch (UnauthorizedAccessException)
				{
					this.closeWriter();
				}
			}
		}

		private void openWriter()
		{
			if (this.sessionDirectory == null)
				this.sessionDirectory = Path.Combine(this.directory, DateTime.Now.ToString(SessionFolderFormat, CultureInfo.InvariantCulture));

			// The folder may have been cleared since the file was opened: start the file again.
			if (this.writer != null && Directory.Exists(this.sessionDirectory))
				return;

			this.closeWriter();
			Directory.CreateDirectory(this.sessionDirectory);
			this.writer = new StreamWriter(Path.Combine(this.sessionDirectory, LogFileName), true) { AutoFlush = true };
		}

		private void closeWriter()
		{
			if (this.writer == null)
				return;

			try
			{
				this.writer.Dispose();
			}
			catch (IOException)
			{
				// The file's folder was removed; there is nothing left to flush it to.
			}

			this.writer = null;
		}

		#endregion
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// A CSV log file, named after the time its log began (yyyy-MM-dd_HH-mm-ss.csv).
	/// </summary>
	public class CSVLogFile
	{
		private const string TimeStampFormat = "yyyy-MM-dd_HH-mm-ss";

		private CSVLogFile(string path)
		{
			this.Path = path;
		}

		/// <summary>
		/// Where the file is.
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// The file as shown to the user: the time its log began.
		/// </summary>
		public string DisplayString
		{
			get { return ConvertTimeStampStringFromFilename(System.IO.Path.GetFileNameWithoutExtension(this.Path)); }
		}

		/// <summary>
		/// The log file at path.
		/// </summary>
		public static CSVLogFile FromPath(string path)
		{
			return new CSVLogFile(path);
		}

		/// <summary>
		/// The log files at the paths.
		/// </summary>
		public static CSVLogFile[] FromPathArray(string[] paths)
		{
			return paths.Select(FromPath).ToArray();
		}

		/// <summary>
		/// The files newest first (by the time in their names).
		/// </summary>
		public static CSVLogFile[] OrderLogsToYield(CSVLogFile[] files)
		{
			return files.OrderByDescending(f => System.IO.Path.GetFileNameWithoutExtension(f.Path), StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// The names of the files, without folder or extension.
		/// </summary>
		public static string[] GetFilenamesFromArray(CSVLogFile[] files)
		{
			return files.Select(f => System.IO.Path.GetFileNameWithoutExtension(f.Path)).ToArray();
		}

		/// <summary>
		/// A file name of the form yyyy-MM-dd_HH-mm-ss as "yyyy-MM-dd HH:mm:ss"; any other name unchanged.
		/// </summary>
		public static string ConvertTimeStampStringFromFilename(string fileName)
		{
			DateTime time;
			if (DateTime.TryParseExact(fileName, TimeStampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
				return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return fileName;
		}
	}
}

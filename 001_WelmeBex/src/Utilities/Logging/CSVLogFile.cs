using System;
using System.Collections.Generic;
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
		/// What a cell holds when its value was not there for the row (a value missing from the frame, a
		/// position without location services): nothing.
		/// </summary>
		public const string FillerValue = "";

		/// <summary>
		/// How many columns of a data log come before the logged items: DT, Latitude, Longitude, Altitude
		/// and Time (units).
		/// </summary>
		private const int FixedColumnCount = 5;

		private ILookup<string, string> dimensions;
		private string[] header;

		/// <summary>
		/// Where the file is (as <see cref="Path"/>).
		/// </summary>
		public string CSVFilePath
		{
			get { return this.Path; }
		}

		/// <summary>
		/// The log's name as shown in lists: the time its log began.
		/// </summary>
		public string DataLogName
		{
			get { return this.DisplayString; }
		}

		/// <summary>
		/// The time the log began, from the file name; else the time the file was made.
		/// </summary>
		public DateTime PIDCreationDate
		{
			get
			{
				DateTime time;
				return DateTime.TryParseExact(System.IO.Path.GetFileNameWithoutExtension(this.Path), TimeStampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
					? time : File.GetCreationTime(this.Path);
			}
		}

		/// <summary>
		/// The logged items, one per column after the fixed ones, each with its cells top to bottom
		/// (<see cref="FillerValue"/> where a row had no value); the key is the header of the column,
		/// "Name (units)". Read from the file on first use.
		/// </summary>
		public ILookup<string, string> DataLogDimensions
		{
			get
			{
				this.ReadFile();
				return this.dimensions;
			}
		}

		/// <summary>
		/// The cells of the logged item of the given column header (none when the log has no such item).
		/// </summary>
		public IEnumerable<string> this[string dimension]
		{
			get { return this.DataLogDimensions[dimension]; }
		}

		/// <summary>
		/// The distance in the units of the log's items: "km" (of km or km/h), "mi" (of mi or mph); empty
		/// when no item is a distance or speed.
		/// </summary>
		public string DistanceUnit
		{
			get
			{
				foreach (string units in this.ItemUnits)
				{
					if (units == "km" || units.StartsWith("km/", StringComparison.Ordinal))
						return "km";
					if (units == "mi" || units == "mph")
						return "mi";
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// The temperature unit of the log's items: "°C" or "°F"; empty when no item is a temperature.
		/// </summary>
		public string TemperatureUnit
		{
			get { return this.ItemUnits.FirstOrDefault(u => u == "°C" || u == "°F") ?? string.Empty; }
		}

		/// <summary>
		/// The units of the log's Time column (the time since the log began), e.g. "s".
		/// </summary>
		public string TimeUnit
		{
			get
			{
				string[] columns = this.Header;
				return columns.Length < FixedColumnCount ? string.Empty : UnitsOf(columns[FixedColumnCount - 1]);
			}
		}

		/// <summary>
		/// The CSV data logs of every vehicle (Logs/NAME/*.csv under the application data folder), newest
		/// first.
		/// </summary>
		public static CSVLogFile[] FetchAll()
		{
			string logs = System.IO.Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs");
			if (!Directory.Exists(logs))
				return new CSVLogFile[0];
			return OrderLogsToYield(FromPathArray(Directory.GetDirectories(logs).SelectMany(d => Directory.GetFiles(d, "*.csv")).ToArray()));
		}

		private string[] Header
		{
			get
			{
				this.ReadFile();
				return this.header;
			}
		}

		/// <summary>
		/// Reads the header and the logged items' columns, once.
		/// </summary>
		private void ReadFile()
		{
			if (this.dimensions != null)
				return;
			string[][] rows = ReadRows(this.Path);
			this.header = rows.Length == 0 ? new string[0] : rows[0].Select(h => h.Trim()).ToArray();
			this.dimensions = Enumerable.Range(FixedColumnCount, Math.Max(this.header.Length - FixedColumnCount, 0))
				.SelectMany(column => rows.Skip(1).Select(r => new { Name = this.header[column], Value = column < r.Length ? r[column].Trim() : FillerValue }))
				.ToLookup(cell => cell.Name, cell => cell.Value);
		}

		private IEnumerable<string> ItemUnits
		{
			get { return this.Header.Skip(FixedColumnCount).Select(UnitsOf); }
		}

		/// <summary>
		/// The lines of a data log that are not blank, each split into its cells (the header first).
		/// </summary>
		internal static string[][] ReadRows(string path)
		{
			return File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToArray();
		}

		/// <summary>
		/// Splits a column header "Name (units)" into its name and units; a header without units is all name.
		/// </summary>
		internal static void SplitColumnHeader(string columnHeader, out string name, out string units)
		{
			int open = columnHeader.LastIndexOf(" (", StringComparison.Ordinal);
			bool hasUnits = open > 0 && columnHeader.EndsWith(")", StringComparison.Ordinal);
			name = hasUnits ? columnHeader.Substring(0, open) : columnHeader;
			units = hasUnits ? columnHeader.Substring(open + 2, columnHeader.Length - open - 3) : string.Empty;
		}

		/// <summary>
		/// The units of a column header "Name (units)"; empty when it has none.
		/// </summary>
		private static string UnitsOf(string columnHeader)
		{
			string name, units;
			SplitColumnHeader(columnHeader, out name, out units);
			return units;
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

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The contents of a CSV log. Its header names the columns: the display time, Latitude, Longitude,
	/// Altitude and time come first, then one column per logged item, "Name (units)"; each further
	/// line holds one set of values.
	/// </summary>
	public class CSVLog
	{
		private List<CSVLogDataItem> dataItems = new List<CSVLogDataItem>();
		private List<LocationPoint> geoPoints = new List<LocationPoint>();

		/// <summary>
		/// The log of the given file (not read until <see cref="ParseFile"/>).
		/// </summary>
		public CSVLog(CSVLogFile file)
		{
			this.LogFilePath = file.Path;
		}

		/// <summary>
		/// The file the log is read from.
		/// </summary>
		public string LogFilePath { get; set; }

		/// <summary>
		/// How many sets of values the log holds.
		/// </summary>
		public int DataCount { get; private set; }

		/// <summary>
		/// The logged positions, one per set of values.
		/// </summary>
		public IList<LocationPoint> GeoPoints
		{
			get { return this.geoPoints; }
		}

		/// <summary>
		/// Reads the columns and values of <see cref="LogFilePath"/>; a cell that is not a number counts as 0.
		/// </summary>
		public void ParseFile()
		{
			string[][] rows = CSVLogFile.ReadRows(this.LogFilePath);
			List<CSVLogDataItem> items = new List<CSVLogDataItem>();
			for (int column = 0; rows.Length > 0 && column < rows[0].Length; column++)
			{
				string name, units;
				CSVLogFile.SplitColumnHeader(rows[0][column].Trim(), out name, out units);
				float[] values = rows.Skip(1).Select(r => column < r.Length ? number(r[column]) : 0f).ToArray();
				items.Add(new CSVLogDataItem(name, units, values));
			}
			this.dataItems = items;
			this.DataCount = System.Math.Max(rows.Length - 1, 0);
			CSVLogDataItem latitude = this.GetDataItemWithName("Latitude");
			CSVLogDataItem longitude = this.GetDataItemWithName("Longitude");
			this.geoPoints = latitude == null || longitude == null ? new List<LocationPoint>()
				: Enumerable.Range(0, this.DataCount).Select(i => new LocationPoint(latitude.Values[i], longitude.Values[i])).ToList();
		}

		/// <summary>
		/// The files of this log, with the items they hold.
		/// </summary>
		public CSVLogFiles GetCSVLogFiles()
		{
			return new CSVLogFiles(this.dataItems, CSVLogFile.FromPath(this.LogFilePath));
		}

		/// <summary>
		/// The column of the given name; null when there is none.
		/// </summary>
		public CSVLogDataItem GetDataItemWithName(string name)
		{
			return this.dataItems.FirstOrDefault(d => d.Name == name);
		}

		private static float number(string cell)
		{
			float value;
			return float.TryParse(cell.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
	}

	/// <summary>
	/// The values of one column of a CSV log.
	/// </summary>
	public class CSVLogDataItem
	{
		/// <summary>
		/// The column with its name, units and values.
		/// </summary>
		public CSVLogDataItem(string name, string units, float[] values)
		{
			this.Name = name;
			this.Units = units;
			this.Values = values;
		}

		/// <summary>
		/// The column's name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The units of its values.
		/// </summary>
		public string Units { get; private set; }

		/// <summary>
		/// The values, one per set.
		/// </summary>
		public float[] Values { get; private set; }
	}

	/// <summary>
	/// The files of a CSV log, with the items they hold.
	/// </summary>
	public class CSVLogFiles : List<CSVLogFile>
	{
		private readonly List<CSVLogDataItem> dataItems;

		internal CSVLogFiles(List<CSVLogDataItem> dataItems, params CSVLogFile[] files) : base(files)
		{
			this.dataItems = dataItems;
		}

		/// <summary>
		/// A new list of the log's columns as offered to the user, in file order, with their ranges.
		/// </summary>
		public CSVLogDisplayItems GetDisplayItems()
		{
			return new CSVLogDisplayItems(this.dataItems.Select(d => new CSVLogDisplayItem(d.Name)
			{
				Units = d.Units,
				Min = d.Values.Length == 0 ? 0f : d.Values.Min(),
				Max = d.Values.Length == 0 ? 0f : d.Values.Max()
			}).ToList());
		}
	}

	/// <summary>
	/// The columns of a CSV log as offered to the user.
	/// </summary>
	public class CSVLogDisplayItems
	{
		internal CSVLogDisplayItems(List<CSVLogDisplayItem> items)
		{
			this.Items = items;
		}

		/// <summary>
		/// The columns.
		/// </summary>
		public List<CSVLogDisplayItem> Items { get; private set; }
	}
}

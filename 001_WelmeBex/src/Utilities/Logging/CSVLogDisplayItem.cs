using System.Collections.Generic;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// A column of a CSV log as offered to the user: its name, units and range, and the list
	/// (group) it belongs to.
	/// </summary>
	public class CSVLogDisplayItem
	{
		/// <summary>
		/// The item of the named column.
		/// </summary>
		public CSVLogDisplayItem(string name)
		{
			this.Name = name;
			this.List = string.Empty;
		}

		/// <summary>
		/// The column's name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The units of its values.
		/// </summary>
		public string Units { get; set; }

		/// <summary>
		/// The lowest logged value.
		/// </summary>
		public float Min { get; set; }

		/// <summary>
		/// The highest logged value.
		/// </summary>
		public float Max { get; set; }

		/// <summary>
		/// The list the item belongs to; empty when the log has no lists.
		/// </summary>
		public string List { get; set; }

		/// <summary>
		/// The column's values that can be shown.
		/// </summary>
		public List<string> CSVLogDisplayValues { get; set; }

		/// <summary>
		/// The column's values chosen to be shown.
		/// </summary>
		public List<string> SelectedCSVLogDisplayValue { get; set; }
	}
}

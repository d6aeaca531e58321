namespace WelmeBex.Utilities
{
	/// <summary>
	/// A value that can be logged and plotted: its name, units and range.
	/// </summary>
	public class LoggableItem
	{
		/// <summary>
		/// The item with its name, units and range.
		/// </summary>
		public LoggableItem(string name, string units, float min, float max)
		{
			this.Name = name;
			this.Units = units;
			this.Min = min;
			this.Max = max;
		}

		/// <summary>
		/// The item's name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The units of its values.
		/// </summary>
		public string Units { get; private set; }

		/// <summary>
		/// The lowest value of its range.
		/// </summary>
		public float Min { get; private set; }

		/// <summary>
		/// The highest value of its range.
		/// </summary>
		public float Max { get; private set; }
	}
}

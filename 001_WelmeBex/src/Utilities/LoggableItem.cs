using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A value of the vehicle that the app can show, log and plot: its name, (optionally) a category, units
	/// and range. Items sort by name.
	/// </summary>
	public partial class LoggableItem : System.IComparable<LoggableItem>
	{
		/// <summary>
		/// Creates the item with its name and category (null: none).
		/// </summary>
		public LoggableItem(string name, string category)
		{
			this.Name = name;
			this.Category = category;
			this.ShowInMenu = true;
		}

		/// <summary>
		/// The item with its name, units and range.
		/// </summary>
		public LoggableItem(string name, string units, float min, float max)
		{
			this.Name = name;
			this.Units = units;
			this.Min = min;
			this.Max = max;
			this.ShowInMenu = true;
		}

		/// <summary>
		/// The item's name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// The caption of the group the item is shown in; null or empty: no group.
		/// </summary>
		public string Category { get; }

		/// <summary>
		/// Whether the item is listed on the screens that show the vehicle's items.
		/// </summary>
		public bool ShowInMenu { get; set; }

		/// <summary>
		/// The units of its values.
		/// </summary>
		public string Units { get; protected set; }

		/// <summary>
		/// The lowest value of its range.
		/// </summary>
		public float Min { get; }

		/// <summary>
		/// The highest value of its range.
		/// </summary>
		public float Max { get; }

		/// <summary>
		/// How many samples of the item a log takes per record (its cycles).
		/// </summary>
		public int SampleCount { get; set; }

		/// <summary>
		/// Orders items by name (ordinal).
		/// </summary>
		public int CompareTo(LoggableItem other)
		{
			return other == null ? 1 : string.CompareOrdinal(this.Name, other.Name);
		}

		/// <summary>
		/// Every standard parameter (service 01) the app can read, in number order.
		/// </summary>
		public static IEnumerable<PID> AllPIDs
		{
			get { return PID.All; }
		}

		/// <summary>
		/// The standard parameters by category, in the categories' order.
		/// </summary>
		public static IEnumerable<KeyValuePair<PID.Category, IEnumerable<PID>>> OrderedPIDs
		{
			get { yield return new KeyValuePair<PID.Category, IEnumerable<PID>>(PID.Category.Standard, AllPIDs); }
		}

		/// <summary>
		/// The caption of the category (of <see cref="OrderedPIDs"/>) that lists the item's parameter; the first one for an
		/// item that is no parameter (or none).
		/// </summary>
		public static string GetLoggableItemCategory(LoggableItem item)
		{
			PID pid = item == null ? null : item.PID;
			return OrderedPIDs.Where(category => pid == null || category.Value.Contains(pid)).Select(category => category.Key.GetDisplayName()).FirstOrDefault();
		}

		/// <summary>
		/// The standard parameters of the category of that caption.
		/// </summary>
		public static IEnumerable<PID> GetLoggableItemsForSelectedCategoryForSAEStandard(string category)
		{
			return OrderedPIDs.Where(pids => pids.Key.GetDisplayName() == category).SelectMany(pids => pids.Value);
		}

		/// <summary>
		/// A parameter as an item to log: a new <see cref="PIDLoggableItem"/> of it.
		/// </summary>
		public static implicit operator LoggableItem(PID pid)
		{
			return new PIDLoggableItem(pid);
		}
	}
}

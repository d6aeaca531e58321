using WelmeBex.Utilities.Strings;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A unit of speed.
	/// </summary>
	public enum UnitSpeed
	{
		/// <summary>
		/// Miles per hour.
		/// </summary>
		MPH,

		/// <summary>
		/// Kilometres per hour.
		/// </summary>
		KPH
	}

	/// <summary>
	/// A unit of length: its name and abbreviation.
	/// </summary>
	public sealed class UnitLength
	{
		/// <summary>
		/// The mile.
		/// </summary>
		public static readonly UnitLength Mile = new UnitLength("mile", "mi");

		/// <summary>
		/// The kilometre.
		/// </summary>
		public static readonly UnitLength Kilometre = new UnitLength("kilometre", "km");

		private readonly string name;
		private readonly string abbreviation;

		private UnitLength(string name, string abbreviation)
		{
			this.name = name;
			this.abbreviation = abbreviation;
		}

		/// <summary>
		/// The unit's name, e.g. "mile".
		/// </summary>
		public static string LocalizedString(UnitLength unit)
		{
			return KeyValue.LocalizedValue(unit.name);
		}

		/// <summary>
		/// The unit's abbreviation, e.g. "mi".
		/// </summary>
		public static string AbbreviatedLocalizedString(UnitLength unit)
		{
			return KeyValue.LocalizedValue(unit.abbreviation);
		}
	}
}

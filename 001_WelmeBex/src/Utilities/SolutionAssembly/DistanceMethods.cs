using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.SolutionAssembly.DistanceMethods
{
	/// <summary>
	/// Distances on the road and on the screen.
	/// </summary>
	public static class DistanceMethods
	{
		/// <summary>
		/// Points (1/160 inch) per inch of the screen.
		/// </summary>
		private const float PointsPerInch = 160;

		/// <summary>
		/// The format of a distance of the given kind in the current unit system's unit, e.g. "{0} mi" for miles
		/// in standard units and "{0} km" in metric units.
		/// </summary>
		public static string GetDistanceUnitsInCurrentUnitSystem(UnitLength unit)
		{
			UnitLength shown = PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? UnitLength.Kilometre : unit;
			return "{0} " + UnitLength.AbbreviatedLocalizedString(shown);
		}

		/// <summary>
		/// A length on the screen in points.
		/// </summary>
		public static float ConvertScreenInchesToScreenPoints(float inches)
		{
			return inches * PointsPerInch;
		}
	}
}

using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.SolutionAssembly.OBD2Methods
{
	/// <summary>
	/// Speeds in the unit system of the preferences: miles per hour in standard units, km/h in metric units.
	/// </summary>
	public static class OBD2Methods
	{
		/// <summary>
		/// The abbreviation of the current unit system's unit for a speed of the given kind, e.g. "mph".
		/// </summary>
		public static string GetSpeedUnitsInCurrentUnitSystem(UnitSpeed unit)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? Context.SIBKilometresPerHourAbbreviation : Context.SIBMilesPerHourAbbreviation;
		}

		/// <summary>
		/// A speed in km/h (as the vehicle gives it) in the current unit system's unit.
		/// </summary>
		public static double GetSpeedInCurrentUnitSystem(double speedKmh)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? speedKmh : speedKmh.KPHtoMPH();
		}

		/// <summary>
		/// A speed in the current unit system's unit in km/h.
		/// </summary>
		public static double GetSpeedInKmh(double speed)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? speed : speed.MPHtoKPH();
		}
	}
}

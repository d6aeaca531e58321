using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Values the screens show results with.
	/// </summary>
	public static class UIConstants
	{
		/// <summary>
		/// Results in metric units.
		/// </summary>
		public const string MetricUnits = "Metric";

		/// <summary>
		/// Results in US units.
		/// </summary>
		public const string USUnits = "US";

		/// <summary>
		/// The units of a voltage with metric units.
		/// </summary>
		public const string MetricUnitsOfVoltage = " V";

		/// <summary>
		/// The units of a voltage with US units.
		/// </summary>
		public const string ImperialUnitsOfVoltage = " V";

		/// <summary>
		/// The value of a test that gave none.
		/// </summary>
		public const double NoResult = TestResult.NoResult;
	}
}

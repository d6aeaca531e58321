namespace WelmeBex.OBD2
{
	/// <summary>
	/// Abbreviations of the SI and British units of the values.
	/// </summary>
	public static class Context
	{
		/// <summary>
		/// Miles per hour.
		/// </summary>
		public const string SIBMilesPerHourAbbreviation = "mph";

		/// <summary>
		/// Kilometres per hour.
		/// </summary>
		public const string SIBKilometresPerHourAbbreviation = "km/h";
	}
}

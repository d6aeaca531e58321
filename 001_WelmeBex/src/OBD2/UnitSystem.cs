namespace WelmeBex.OBD2
{
	/// <summary>
	/// The units values are shown in.
	/// </summary>
	public enum UnitSystem
	{
		/// <summary>
		/// US customary units (mph, °F, psi).
		/// </summary>
		Standard = 0,

		/// <summary>
		/// Metric units (km/h, °C, kPa).
		/// </summary>
		Metric
	}
}

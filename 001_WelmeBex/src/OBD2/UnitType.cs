namespace WelmeBex.OBD2
{
	/// <summary>
	/// The kinds of quantity a value is, as far as the unit system decides its units.
	/// </summary>
	public enum UnitType
	{
		/// <summary>
		/// A quantity whose units are the same in every unit system (engine speed, power, pressure, flow, a count).
		/// </summary>
		None,
		/// <summary>
		/// An air-fuel ratio.
		/// </summary>
		AirFuelRatio,
		/// <summary>
		/// A current (A).
		/// </summary>
		Amperage,
		/// <summary>
		/// A mass concentration.
		/// </summary>
		ConcentrationMass,
		/// <summary>
		/// A time (s, min).
		/// </summary>
		Duration,
		/// <summary>
		/// A force or a torque (Nm; lb-ft in standard units).
		/// </summary>
		Force,
		/// <summary>
		/// A distance (km; miles in standard units).
		/// </summary>
		Length,
		/// <summary>
		/// A ratio (%).
		/// </summary>
		Ratio,
		/// <summary>
		/// A speed (km/h; mph in standard units).
		/// </summary>
		Speed,
		/// <summary>
		/// A temperature (°C; °F in standard units).
		/// </summary>
		Temperature,
		/// <summary>
		/// A voltage (V).
		/// </summary>
		Voltage
	}
}

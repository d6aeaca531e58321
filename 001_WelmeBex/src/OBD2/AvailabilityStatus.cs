namespace WelmeBex.OBD2
{
	/// <summary>
	/// Whether the vehicle supports a readiness monitor.
	/// </summary>
	public enum AvailabilityStatus
	{
		/// <summary>
		/// The vehicle supports the monitor.
		/// </summary>
		Available,

		/// <summary>
		/// The vehicle does not support the monitor.
		/// </summary>
		NotAvailable
	}
}

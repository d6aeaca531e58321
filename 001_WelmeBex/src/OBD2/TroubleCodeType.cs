namespace WelmeBex.OBD2
{
	/// <summary>
	/// Which list of the ECU a trouble code comes from.
	/// </summary>
	public enum TroubleCodeType
	{
		/// <summary>
		/// A confirmed (stored) code, read with service 03.
		/// </summary>
		Confirmed = 0,

		/// <summary>
		/// A pending code, detected in the current or last drive cycle, read with service 07.
		/// </summary>
		Pending,

		/// <summary>
		/// A permanent code, which clearing does not erase (the ECU drops it once its monitor has passed), read
		/// with service 0A.
		/// </summary>
		Permanent
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How many non-continuous monitors may be incomplete for the vehicle to pass an emissions (I/M)
	/// readiness check. The lamp must be off and the continuous monitors complete under every standard.
	/// </summary>
	public enum ReadinessStandard
	{
		/// <summary>
		/// Every supported monitor must be complete.
		/// </summary>
		AllMonitorsComplete = 0,

		/// <summary>
		/// One monitor may be incomplete (the usual rule for model years 2001 and newer).
		/// </summary>
		OneIncompleteMonitorAllowed,

		/// <summary>
		/// Two monitors may be incomplete (the usual rule for model years 1996 to 2000).
		/// </summary>
		TwoIncompleteMonitorsAllowed
	}
}

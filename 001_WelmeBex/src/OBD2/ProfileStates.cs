namespace WelmeBex.OBD2
{
	/// <summary>
	/// The state of a connection's session with the vehicle (its connection profile).
	/// </summary>
	public enum ProfileStates
	{
		/// <summary>
		/// No session with the vehicle.
		/// </summary>
		DISCONNECTED = 0,

		/// <summary>
		/// The vehicle's protocol, modules and identification are being found.
		/// </summary>
		CONNECTING,

		/// <summary>
		/// The session is up and running: screens may read.
		/// </summary>
		CONNECTED
	}
}

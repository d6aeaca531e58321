namespace WelmeBex.OBD2
{
	/// <summary>
	/// Why a connection attempt failed, a connection ended or a request could not be answered.
	/// </summary>
	public enum ConnectionFailureReason
	{
		/// <summary>
		/// No failure.
		/// </summary>
		None = 0,

		/// <summary>
		/// The attempt or the request was canceled by the app.
		/// </summary>
		Canceled,

		/// <summary>
		/// The communication settings hold no usable adapter address or port.
		/// </summary>
		NotConfigured,

		/// <summary>
		/// Nothing accepted a connection at the adapter's address and port.
		/// </summary>
		AdapterNotFound,

		/// <summary>
		/// The adapter did not answer in time.
		/// </summary>
		Timeout,

		/// <summary>
		/// Something answered, but not as an ELM327-style adapter does (no identification, commands refused).
		/// </summary>
		AdapterNotResponding,

		/// <summary>
		/// The adapter answers but the vehicle does not ("UNABLE TO CONNECT", "NO DATA").
		/// </summary>
		VehicleNotResponding,

		/// <summary>
		/// The adapter reported a bus fault ("CAN ERROR", "BUS INIT: ...ERROR", "BUS ERROR", ...).
		/// </summary>
		BusError,

		/// <summary>
		/// The link to the adapter broke during the session.
		/// </summary>
		ConnectionLost,

		/// <summary>
		/// A request was made while the scan tool was not connected.
		/// </summary>
		NotConnected,

		/// <summary>
		/// Any other failure.
		/// </summary>
		Unknown
	}
}

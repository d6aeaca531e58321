namespace WelmeBex.OBD2
{
	/// <summary>
	/// The steps of a scan tool connection, as the connection events report them. A connection goes
	/// Connecting, WorkingToConnect, Connected, UpAndRunning, and ends Disconnected (after a failure, a loss or
	/// a disconnect).
	/// </summary>
	public enum ConnectionStatus
	{
		/// <summary>
		/// No connection; also the end of a failed attempt or of a lost connection.
		/// </summary>
		Disconnected = 0,

		/// <summary>
		/// The same value as <see cref="Disconnected"/>, under the name older screens use.
		/// </summary>
		DISCONNECTED = Disconnected,

		/// <summary>
		/// The link to the adapter is being opened.
		/// </summary>
		Connecting,

		/// <summary>
		/// The adapter answers; it is being set up and is searching for the vehicle's protocol.
		/// </summary>
		WorkingToConnect,

		/// <summary>
		/// The vehicle answered: the protocol and the answering ECUs are known.
		/// </summary>
		Connected,

		/// <summary>
		/// The connection sequence is complete (the vehicle identification has been read): screens may read.
		/// </summary>
		UpAndRunning
	}
}

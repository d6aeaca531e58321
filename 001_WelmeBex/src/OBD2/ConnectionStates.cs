namespace WelmeBex.OBD2
{
	/// <summary>
	/// The state of a connection's link to the adapter.
	/// </summary>
	public enum ConnectionStates
	{
		/// <summary>
		/// No link to the adapter.
		/// </summary>
		DISCONNECTED = 0,

		/// <summary>
		/// The link to the adapter is being opened.
		/// </summary>
		CONNECTING,

		/// <summary>
		/// The adapter answers.
		/// </summary>
		CONNECTED
	}
}

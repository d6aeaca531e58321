namespace WelmeBex.OBD2
{
	/// <summary>
	/// The state of the link to the adapter. <see cref="ScanTool.State"/> gives the detailed state (standby or
	/// active); <see cref="ConnectionStateEventArgs.CurrentConnectionState"/> gives the coarse one
	/// (PortDisconnected, Connecting or Connected).
	/// </summary>
	public enum ConnectionState
	{
		/// <summary>
		/// No link to the adapter.
		/// </summary>
		PortDisconnected = 0,

		/// <summary>
		/// The link is being opened, the adapter set up or the vehicle searched.
		/// </summary>
		Connecting,

		/// <summary>
		/// The adapter and the vehicle are connected (the coarse state of the connection events).
		/// </summary>
		Connected,

		/// <summary>
		/// The adapter and the vehicle are connected and no request is being exchanged.
		/// </summary>
		PortConnectedDeviceConnectedStandby,

		/// <summary>
		/// The adapter and the vehicle are connected and a request is being exchanged with the vehicle.
		/// </summary>
		PortConnectedDeviceConnectedActive
	}
}

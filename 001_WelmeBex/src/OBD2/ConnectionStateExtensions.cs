namespace WelmeBex.OBD2
{
	/// <summary>
	/// Questions about a connection state or status.
	/// </summary>
	public static class ConnectionStateExtensions
	{
		/// <summary>
		/// Whether the adapter is connected (to the vehicle or standing by).
		/// </summary>
		public static bool IsConnected(this ConnectionState state)
		{
			return state == ConnectionState.Connected ||
				state == ConnectionState.PortConnectedDeviceConnectedStandby ||
				state == ConnectionState.PortConnectedDeviceConnectedActive;
		}

		/// <summary>
		/// Whether a connection of the status is ready for reading: up and running.
		/// </summary>
		public static bool IsReady(this ConnectionStatus status)
		{
			return status == ConnectionStatus.UpAndRunning;
		}
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Questions about a connection state.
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
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A snapshot of the scan tool connection: its status, the vehicle protocol and identification number
	/// once known, and why the last attempt failed or the last connection ended.
	/// </summary>
	public sealed class ConnectionStatusDetails
	{
		internal ConnectionStatusDetails(ConnectionStatus connectionStatus, CommunicationProtocol protocol, string vin, ConnectionFailureReason failureReason)
		{
			this.ConnectionStatus = connectionStatus;
			this.Protocol = protocol;
			this.Vin = vin;
			this.FailureReason = failureReason;
		}

		/// <summary>
		/// The connection's status.
		/// </summary>
		public ConnectionStatus ConnectionStatus { get; }

		/// <summary>
		/// The protocol the vehicle answers on; Unknown until the vehicle has answered.
		/// </summary>
		public CommunicationProtocol Protocol { get; }

		/// <summary>
		/// The vehicle identification number read when connecting; null before that, or when the vehicle
		/// does not give one.
		/// </summary>
		public string Vin { get; }

		/// <summary>
		/// While disconnected, why the last attempt failed or the last connection ended (None after a
		/// disconnect the app asked for); None otherwise.
		/// </summary>
		public ConnectionFailureReason FailureReason { get; }
	}
}

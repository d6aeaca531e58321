namespace WelmeBex.OBD2
{
	/// <summary>
	/// The vehicle side of the scan tool's connection: the session's state and the module that answers.
	/// </summary>
	public sealed class ConnectionProfile
	{
		#region Private fields

		private static int profileCount;

		#endregion

		#region Initialization

		internal ConnectionProfile()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The profile's number: each profile made gets the next one, from 1.
		/// </summary>
		public int ProfileId { get; } = System.Threading.Interlocked.Increment(ref profileCount);

		/// <summary>
		/// CONNECTING from the start of an attempt until the connection sequence is complete, then CONNECTED.
		/// </summary>
		public ProfileStates State
		{
			get
			{
				switch (ScanTool.Instance.ConnectionDetails.ConnectionStatus)
				{
					case ConnectionStatus.Disconnected:
						return ProfileStates.DISCONNECTED;
					case ConnectionStatus.UpAndRunning:
						return ProfileStates.CONNECTED;
					default:
						return ProfileStates.CONNECTING;
				}
			}
		}

		/// <summary>
		/// The CAN address (header) of the module whose replies are used; null unless connected on a CAN
		/// protocol with a known module.
		/// </summary>
		public string CanAddress
		{
			get
			{
				EcuId ecu = ScanTool.Instance.SelectedEcu;
				return ScanTool.Instance.ConnectedProtocol.IsCan() && ecu != null && !ecu.IsUnknown ? ecu.Address : null;
			}
		}

		#endregion
	}
}

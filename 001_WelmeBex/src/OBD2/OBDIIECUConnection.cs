using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The app's OBD-II/ECU connection as the app delegate sees it: the scan tool's link to the adapter
	/// (<see cref="State"/>) and its session with the vehicle (<see cref="ConnectionProfile"/>).
	/// </summary>
	public class OBDIIECUConnection
	{
		#region Initialization

		internal OBDIIECUConnection()
		{
			this.ConnectionProfile = new ConnectionProfile();
			ScanTool.Instance.ConnectionChanged += this.handleConnectionChanged;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised (on a background thread) once the connection sequence is complete.
		/// </summary>
		public event EventHandler<ConnectionStateEventArgs> AfterConnecting;

		/// <summary>
		/// Raised while the adapter's firmware is being updated. The ELM327 adapters the scan tool talks to
		/// take no firmware from the app, so nothing raises it for them.
		/// </summary>
		public event EventHandler FirmwareUpdateProgress;

		#endregion

		#region Public properties

		/// <summary>
		/// The link to the adapter: CONNECTING while it is being opened, CONNECTED once the adapter answers.
		/// </summary>
		public ConnectionStates State
		{
			get
			{
				switch (ScanTool.Instance.ConnectionDetails.ConnectionStatus)
				{
					case ConnectionStatus.Disconnected:
						return ConnectionStates.DISCONNECTED;
					case ConnectionStatus.Connecting:
						return ConnectionStates.CONNECTING;
					default:
						return ConnectionStates.CONNECTED;
				}
			}
		}

		/// <summary>
		/// The session with the vehicle.
		/// </summary>
		public ConnectionProfile ConnectionProfile { get; }

		/// <summary>
		/// Whether the connection is kept up (and read) while the app is in the background.
		/// </summary>
		public bool BackgroundModeEnabled { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Ends the connection (or the attempt in progress).
		/// </summary>
		public void Disconnect()
		{
			ScanTool.Instance.Disconnect();
		}

		#endregion

		#region Private methods

		private void handleConnectionChanged(object sender, ConnectionStateEventArgs e)
		{
			EventHandler<ConnectionStateEventArgs> handler = this.AfterConnecting;
			if (e.Status == ConnectionStatus.UpAndRunning && handler != null)
				handler(this, e);
		}

		#endregion
	}
}

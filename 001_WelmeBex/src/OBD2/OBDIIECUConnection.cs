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

		/// <summary>
		/// Whether requests may be sent while the engine runs: the ELM327 adapters pass the OBD-II requests
		/// on whatever the engine does, and the vehicle refuses those it cannot answer.
		/// </summary>
		public static bool CanPerformScanToolCommandsWhileEngineRunning
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Whether the codes are read with UDS (ISO 14229) requests; the scan tool reads them with the OBD-II
		/// services (SAE J1979) only.
		/// </summary>
		public bool SupportsUDS
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the user must start the connection (tap Connect) before a screen can read: the scan tool
		/// is disconnected.
		/// </summary>
		public bool RequiresUserInvokedConnection
		{
			get
			{
				return ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.Disconnected;
			}
		}

		/// <summary>
		/// Whether a screen still uses the connection: Closed once the screen that used it has closed
		/// (<see cref="OBD2Main.ApplicationClosed"/>), Active again when a screen takes the scan tool.
		/// </summary>
		public ClosingStatus ClosingStatus { get; internal set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Ends the connection (or the attempt in progress).
		/// </summary>
		public void Disconnect()
		{
			ScanTool.Instance.Disconnect();
		}

		/// <summary>
		/// Whether the codes of all modules and their historical codes are cleared with one request to a
		/// gateway address; the OBD-II clear (service 04) goes to every module and clears their current codes.
		/// </summary>
		public bool SupportsClearingHistoricalJ8150Codes()
		{
			return false;
		}

		/// <summary>
		/// The clear options the connection offers: the user is asked what to clear when a scan tool extension
		/// can clear the historical codes too.
		/// </summary>
		public ClearCodeOptions CreateClearCodeOptions()
		{
			return new ClearCodeOptions { PromptForOptions = OBD2Main.GetExtendedScanToolFunctionDelegate != null && OBD2Main.GetExtendedScanToolFunctionDelegate(ExtendedScanToolFunction.ClearHistoricalCodes) != null };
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

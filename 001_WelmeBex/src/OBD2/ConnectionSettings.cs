using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The parameters of one connection attempt (<see cref="ScanTool.BeginConnect"/>): the protocol to ask
	/// for, where the adapter is, whether to log its traffic, and how long to wait for it.
	/// </summary>
	public sealed class ConnectionSettings
	{
		#region Initialization

		/// <summary>
		/// Creates the parameters of a connection attempt.
		/// </summary>
		/// <param name="preferredCommunicationProtocol">The protocol to ask the adapter for (AUTO or Unknown: let it search).</param>
		/// <param name="baudRate">The adapter's serial baud rate (0: the adapter's own). A TCP link to a Wi-Fi adapter has no baud rate, so it does not apply there.</param>
		/// <param name="logData">Whether the adapter traffic is written to the trace log.</param>
		/// <param name="port">Where the adapter is; a Wi-Fi descriptor without address or port means the communication settings' adapter.</param>
		/// <param name="keepHeadersOn">Whether replies keep their ECU header during the session even when a single ECU answers.</param>
		/// <param name="commandTimeoutMilliseconds">How long to wait for the link to open and for the answer to a command (0: 5000).</param>
		/// <param name="searchTimeoutMilliseconds">How long to wait while the adapter searches the vehicle's protocol (0: 20000).</param>
		public ConnectionSettings(CommunicationProtocol preferredCommunicationProtocol, uint baudRate, bool logData, PortDescriptor port, bool keepHeadersOn,
			uint commandTimeoutMilliseconds, uint searchTimeoutMilliseconds)
		{
			this.PreferredCommunicationProtocol = preferredCommunicationProtocol;
			this.LogData = logData;
			this.Port = port;
			this.KeepHeadersOn = keepHeadersOn;
			this.CommandTimeout = TimeSpan.FromMilliseconds(commandTimeoutMilliseconds != 0 ? commandTimeoutMilliseconds : ScanTool.DefaultCommandTimeoutMilliseconds);
			this.SearchTimeout = TimeSpan.FromMilliseconds(searchTimeoutMilliseconds != 0 ? searchTimeoutMilliseconds : ScanTool.DefaultSearchTimeoutMilliseconds);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Where the adapter is.
		/// </summary>
		public PortDescriptor Port { get; }

		/// <summary>
		/// The protocol to ask the adapter for.
		/// </summary>
		public CommunicationProtocol PreferredCommunicationProtocol { get; }

		#endregion

		#region Internal properties

		/// <summary>
		/// Whether the adapter traffic is written to the trace log.
		/// </summary>
		internal bool LogData { get; }

		/// <summary>
		/// Whether replies keep their ECU header even when a single ECU answers.
		/// </summary>
		internal bool KeepHeadersOn { get; }

		/// <summary>
		/// How long to wait for the link to open and for the answer to a command.
		/// </summary>
		internal TimeSpan CommandTimeout { get; }

		/// <summary>
		/// How long to wait for the adapter's protocol search.
		/// </summary>
		internal TimeSpan SearchTimeout { get; }

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelmeBex.OBD2.Logging;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The app's scan tool: an ELM327-style OBD-II adapter reached over TCP at the Wi-Fi address and port of
	/// the communication settings. <see cref="BeginConnect"/> opens the link in the background, sets the adapter
	/// up (ATZ, ATE0, ATL0, ATS0, ATH0, ATSP), lets it find the vehicle's protocol (0100, ATDPN), finds the ECUs
	/// that answer (ATH1), and reads the VIN; each step is reported through <see cref="ConnectionChanged"/> and
	/// <see cref="ConnectionDetailsChanged"/>. Once connected, the reads
	/// (trouble codes, monitor status, vehicle information, supported parameters and their current values) send
	/// OBD-II requests and parse the replies; a broken
	/// link fails the waiting request and is reported as <see cref="ConnectionFailureReason.ConnectionLost"/>.
	/// </summary>
	public sealed partial class ScanTool
	{
		#region Constants

		/// <summary>
		/// How long to wait for the link to open and for the answer to a command, unless the connection
		/// settings say otherwise.
		/// </summary>
		internal const uint DefaultCommandTimeoutMilliseconds = 5000;

		/// <summary>
		/// How long to wait for the adapter's protocol search, unless the connection settings say otherwise.
		/// </summary>
		internal const uint DefaultSearchTimeoutMilliseconds = 20000;

		/// <summary>
		/// The name the dual-link adapter (<see cref="ElmVariant.OBDLinkMX"/>) gives as an accessory and in its
		/// device description (AT@1).
		/// </summary>
		public const string NameOfOBDLinkMX = "Dual-Link Adapter";

		#endregion

		#region Private fields

		private static readonly ScanTool instance = new ScanTool();

		private readonly object sync = new object();
		private CommunicationSettings communicationSettings = new CommunicationSettings();
		private ConnectionSettings currentConnectionSettings;
		private ConnectionStatusDetails connectionDetails = new ConnectionStatusDetails(ConnectionStatus.Disconnected, CommunicationProtocol.Unknown, null, ConnectionFailureReason.None);
		private int attempt;
		private CancellationTokenSource attemptCancellation = new CancellationTokenSource();
		private CancellationTokenSource requestCancellation = new CancellationTokenSource();
		private ElmLink link;
		private IElmDevice device;
		private Session session;
		private int activeRequests;
		private volatile bool shouldStopScan;

		#endregion

		#region Initialization

		private ScanTool()
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised each time the connection's status changes: on the caller's thread for the start of an
		/// attempt (Connecting) and for a disconnect, on a background thread otherwise.
		/// </summary>
		public event EventHandler<ConnectionStateEventArgs> ConnectionChanged;

		/// <summary>
		/// Raised with <see cref="ConnectionChanged"/> (on the same thread), with the details.
		/// </summary>
		public event EventHandler<ConnectionStatusDetailsEventArgs> ConnectionDetailsChanged;

		/// <summary>
		/// Raised (on a background thread) when the scan tool has something to tell the user, such as a lost
		/// connection.
		/// </summary>
		public event EventHandler<UserMessageEventArgs> DisplayUserMessage;

		/// <summary>
		/// Raised (on the connecting thread) once the ECUs that answer are known, before the connection is up
		/// and running; a handler may pick the ECU that should answer the requests.
		/// </summary>
		public event EventHandler<SelectedECUEventArgs> SelectECU;

		/// <summary>
		/// Raised (on a background thread) when the vehicle connected last time connects again (the vehicle
		/// manager's event).
		/// </summary>
		public event EventHandler<WelmeBex.Utilities.VehicleManagement.VehicleEventArgs> NewVehicleConnected
		{
			add { WelmeBex.Utilities.VehicleManagement.VehicleManager.Instance.NewVehicleConnected += value; }
			remove { WelmeBex.Utilities.VehicleManagement.VehicleManager.Instance.NewVehicleConnected -= value; }
		}

		/// <summary>
		/// Raised (on a background thread) when another vehicle connects, or one that gives no VIN (the vehicle
		/// manager's event).
		/// </summary>
		public event EventHandler<WelmeBex.Utilities.VehicleManagement.NeedVehicleSelectionEventArgs> NeedVehicleSelection
		{
			add { WelmeBex.Utilities.VehicleManagement.VehicleManager.Instance.NeedVehicleSelection += value; }
			remove { WelmeBex.Utilities.VehicleManagement.VehicleManager.Instance.NeedVehicleSelection -= value; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The app's scan tool.
		/// </summary>
		public static ScanTool Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The saved communication settings: the protocol to ask for and the adapter's Wi-Fi address and port.
		/// </summary>
		public CommunicationSettings CommunicationSettings
		{
			get
			{
				return this.communicationSettings;
			}
			set
			{
				this.communicationSettings = value;
			}
		}

		/// <summary>
		/// The vehicle's manufacturer ("enhanced") diagnostics.
		/// </summary>
		public WelmeBex.OBD2.Enhanced.EnhancedDiagnostics EnhancedDiagnostics { get; } = new WelmeBex.OBD2.Enhanced.EnhancedDiagnostics();

		/// <summary>
		/// The readings of the vehicle's signals.
		/// </summary>
		public WelmeBex.OBD2.Vehicle.VehicleMonitor VehicleMonitor { get; } = new WelmeBex.OBD2.Vehicle.VehicleMonitor();

		/// <summary>
		/// Whether the dual-link adapter's Wi-Fi link is secured with WPA2.
		/// </summary>
		public bool UseWPA2 { get; set; }

		/// <summary>
		/// Whether the adapter sends the monitored PIDs by itself, one after the other (the dual-link adapter does;
		/// an ELM327 is asked for each PID).
		/// </summary>
		public bool SupportsCyclingToXferData
		{
			get
			{
				return this.ElmVariant == ElmVariant.OBDLinkMX;
			}
		}

		/// <summary>
		/// Whether the adapter's cycling of the PIDs is to stop.
		/// </summary>
		public bool ShouldStopScan
		{
			get
			{
				return this.shouldStopScan;
			}
			set
			{
				this.shouldStopScan = value;
			}
		}

		/// <summary>
		/// The parameters of the last connection attempt; null when it was made without any.
		/// </summary>
		public ConnectionSettings CurrentConnectionSettings
		{
			get
			{
				lock (this.sync)
				{
					return this.currentConnectionSettings;
				}
			}
		}

		/// <summary>
		/// The protocol the vehicle answers on; Unknown while not connected.
		/// </summary>
		public CommunicationProtocol ConnectedProtocol
		{
			get
			{
				lock (this.sync)
				{
					return this.session != null ? this.session.Protocol : CommunicationProtocol.Unknown;
				}
			}
		}

		/// <summary>
		/// The number of the last connection attempt (1 for the first); a new connection has a new number.
		/// </summary>
		internal int ConnectionAttempt
		{
			get
			{
				lock (this.sync)
				{
					return this.attempt;
				}
			}
		}

		/// <summary>
		/// The kind of adapter the scan tool connects to, from the port of the last connection attempt, or of
		/// the communication settings.
		/// </summary>
		public ElmVariant ElmVariant
		{
			get
			{
				lock (this.sync)
				{
					PortDescriptor port = this.currentConnectionSettings != null ? this.currentConnectionSettings.Port : null;
					return (port ?? this.communicationSettings.Port).Variant;
				}
			}
		}

		/// <summary>
		/// The link's state: PortDisconnected, Connecting, or (connected) standby or active while a request is
		/// being exchanged.
		/// </summary>
		public ConnectionState State
		{
			get
			{
				lock (this.sync)
				{
					switch (this.connectionDetails.ConnectionStatus)
					{
						case ConnectionStatus.Connecting:
						case ConnectionStatus.WorkingToConnect:
							return ConnectionState.Connecting;
						case ConnectionStatus.Connected:
						case ConnectionStatus.UpAndRunning:
							return this.activeRequests > 0 ? ConnectionState.PortConnectedDeviceConnectedActive : ConnectionState.PortConnectedDeviceConnectedStandby;
						default:
							return ConnectionState.PortDisconnected;
					}
				}
			}
		}

		/// <summary>
		/// The connection's status, protocol, VIN and last failure reason.
		/// </summary>
		public ConnectionStatusDetails ConnectionDetails
		{
			get
			{
				lock (this.sync)
				{
					return this.connectionDetails;
				}
			}
		}

		/// <summary>
		/// The ECU whose replies are used: the selected one, else (automatic choice) the first that answered;
		/// null while not connected.
		/// </summary>
		internal EcuId SelectedEcu
		{
			get
			{
				lock (this.sync)
				{
					if (this.session == null)
						return null;
					return this.session.SelectedEcu.IsUnknown ? this.session.Ecus.FirstOrDefault() : this.session.SelectedEcu;
				}
			}
		}

		/// <summary>
		/// The ECUs that answered on connecting, in address order; empty while not connected or when the
		/// adapter gives no headers.
		/// </summary>
		internal List<EcuId> AnsweringEcus
		{
			get
			{
				lock (this.sync)
				{
					return this.session == null ? new List<EcuId>() : this.session.Ecus.Where(e => !e.IsUnknown).ToList();
				}
			}
		}

		/// <summary>
		/// Whether the vehicle answered NO DATA when the last trouble-code read asked for the permanent codes.
		/// </summary>
		internal bool PermanentCodesUnanswered { get; private set; }

		#endregion

		#region Public methods

		/// <summary>
		/// The adapter the scan tool is connected to, once it has identified itself; null without a link.
		/// </summary>
		public IElmDevice GetElmDevice()
		{
			lock (this.sync)
			{
				return this.device;
			}
		}

		/// <summary>
		/// Starts connecting in the background and returns at once; an open connection or an attempt in
		/// progress is closed first. <paramref name="doAutomaticSearch"/> lets the adapter search the protocol
		/// (starting with the preferred one, when one is given). <paramref name="connectionSettings"/> may be
		/// null: the communication settings are used. <paramref name="connectionCompleted"/>, when given, is
		/// called once on a background thread: (true, null) when the connection is up and running, or (false,
		/// the <see cref="ScanToolException"/> with the reason) when it failed. A failure never throws.
		/// </summary>
		public void BeginConnect(bool doAutomaticSearch, Action<bool, Exception> connectionCompleted, ConnectionSettings connectionSettings)
		{
			int thisAttempt;
			CancellationToken cancellation;
			ElmLink previous;
			CancellationTokenSource previousCancellation;
			lock (this.sync)
			{
				previous = this.link;
				previousCancellation = this.attemptCancellation;
				this.link = null;
				this.session = null;
				this.device = null;
				this.attemptCancellation = new CancellationTokenSource();
				cancellation = this.attemptCancellation.Token;
				thisAttempt = ++this.attempt;
				this.currentConnectionSettings = connectionSettings;
				if (this.connectionDetails.ConnectionStatus == ConnectionStatus.Disconnected && this.connectionDetails.FailureReason != ConnectionFailureReason.None && this.connectionDetails.FailureReason != ConnectionFailureReason.Canceled)
					Interlocked.Increment(ref this.retryCount);
			}

			previousCancellation.Cancel();
			if (previous != null)
				previous.Dispose();

			this.SetStatus(thisAttempt, ConnectionStatus.Connecting, ConnectionFailureReason.None, null);
			Task.Run(() => this.Connect(thisAttempt, doAutomaticSearch, connectionSettings, cancellation, connectionCompleted));
		}

		/// <summary>
		/// Asks the adapter at the communication settings' Wi-Fi address, over a link of its own, whether it is the
		/// dual-link adapter: its device description (AT@1) names <see cref="NameOfOBDLinkMX"/>. An adapter that
		/// cannot be reached is not. <paramref name="logData"/>: the exchange is written to the trace log.
		/// </summary>
		public OBDLinkWiFiIdentifyResult IdentifyOBDLinkMXWiFi(bool logData)
		{
			try
			{
				WiFiPortDescriptor port = this.TargetPort(null);
				TimeSpan timeout = TimeSpan.FromMilliseconds(DefaultCommandTimeoutMilliseconds);
				using (ElmLink identifyLink = ElmLink.Open(port.IPAddress, (int)port.TcpPort, timeout, CancellationToken.None, (l, e) => { }))
				{
					this.Exchange(identifyLink, "ATZ", timeout, CancellationToken.None, logData);
					string description = this.Exchange(identifyLink, "AT@1", timeout, CancellationToken.None, logData);
					return new OBDLinkWiFiIdentifyResult(description.IndexOf(NameOfOBDLinkMX, StringComparison.OrdinalIgnoreCase) >= 0);
				}
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Identifying the Wi-Fi adapter failed: " + ex.Message);
				return new OBDLinkWiFiIdentifyResult(false);
			}
		}

		/// <summary>
		/// Cancels the requests being exchanged with the vehicle (they fail with Canceled); the connection stays.
		/// </summary>
		public void Cancel()
		{
			CancellationTokenSource previous;
			lock (this.sync)
			{
				previous = this.requestCancellation;
				this.requestCancellation = new CancellationTokenSource();
			}
			previous.Cancel();
		}

		/// <summary>
		/// Closes the connection, or stops the attempt in progress (which then fails with Canceled). When the
		/// scan tool is already disconnected, nothing changes and the last failure reason stays.
		/// </summary>
		public void CloseConnection()
		{
			this.Close(ConnectionFailureReason.Canceled, "Connection attempt stopped.");
		}

		/// <summary>
		/// Ends the connection (or the attempt in progress) at the user's request; the status becomes
		/// Disconnected with no failure reason.
		/// </summary>
		public void Disconnect()
		{
			this.Close(ConnectionFailureReason.None, "Disconnected.");
		}

		/// <summary>
		/// Reads the trouble codes the options ask for (confirmed, pending, permanent), clearing them first
		/// when the options say so. Returns null when the scan tool is not connected or the read fails (lost
		/// connection, timeout, adapter error); a vehicle that answers "NO DATA" has no codes of that kind.
		/// </summary>
		public TroubleCodeGroup ReadTroubleCodes(ReadCodeOptions options)
		{
			return this.ReadTroubleCodes(options ?? ReadCodeOptions.Default, false);
		}

		/// <summary>
		/// Clears the trouble codes (service 04), reads what the options ask for, hands the result (null on
		/// failure) to <paramref name="afterClear"/> and returns it. The result's
		/// <see cref="TroubleCodeGroup.Processed_ScanToolResponse"/> is "CLEARED" when the vehicle cleared them.
		/// </summary>
		public TroubleCodeGroup ReadTroubleCodes(ReadCodeOptions options, Action<TroubleCodeGroup> afterClear)
		{
			TroubleCodeGroup group = this.ReadTroubleCodes(options ?? ReadCodeOptions.Default, true);
			if (afterClear != null)
				afterClear(group);
			return group;
		}

		/// <summary>
		/// Reads the freeze frame (service 02, frame 0): the code that stored it (PID 02) and the value of each
		/// PID the vehicle says the frame holds. A vehicle that answers NO DATA has no frame stored: the frame
		/// is then empty. Returns null when the scan tool is not connected or the read fails; errorCode is 0,
		/// or the <see cref="ConnectionFailureReason"/> of the failure.
		/// </summary>
		public FreezeFrame ReadFreezeFrame(out int errorCode)
		{
			errorCode = 0;
			try
			{
				SortedSet<int> pids;
				try
				{
					pids = this.ReadSupportedPids("02");
				}
				catch (NoDataException)
				{
					return new FreezeFrame(null, new List<KeyValuePair<int, byte[]>>());
				}

				string troubleCode = null;
				List<KeyValuePair<int, byte[]>> values = new List<KeyValuePair<int, byte[]>>();
				foreach (int pid in pids.Where(p => p % 0x20 != 0))
				{
					EcuMessage answer = this.RequestOrNone(string.Format(CultureInfo.InvariantCulture, "02{0:X2}00", pid)).FirstOrDefault(m => !m.IsNegative && m.Data.Length > 3);
					if (answer == null)
						continue;
					byte[] data = answer.Data.Skip(3).ToArray();
					if (pid == 0x02)
						troubleCode = data.Length >= 2 && (data[0] != 0 || data[1] != 0) ? TroubleCode.Decode(data[0], data[1]) : null;
					else
						values.Add(new KeyValuePair<int, byte[]>(pid, data));
				}
				return new FreezeFrame(troubleCode, values);
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the freeze frame failed: " + ex.Message);
				errorCode = (int)ex.Reason;
				return null;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Sends an OBD-II request (hex digits, e.g. "0101") and returns the answering messages of the selected
		/// ECU, or of every ECU in address order. Throws <see cref="NoDataException"/> when none answers, and a
		/// <see cref="ScanToolException"/> when not connected, on a timeout, a lost link, a cancel or an
		/// adapter error.
		/// </summary>
		internal IList<EcuMessage> Request(string request)
		{
			Session current;
			CancellationToken cancellation;
			lock (this.sync)
			{
				current = this.session;
				if (current == null)
					throw new ScanToolException(ConnectionFailureReason.NotConnected, "The scan tool is not connected.");
				cancellation = this.requestCancellation.Token;
				this.activeRequests++;
			}

			try
			{
				string text = this.Exchange(current.Link, request, current.CommandTimeout, cancellation, current.LogData);
				ElmReply reply = ElmReplyParser.Parse(text, request, current.HeadersOn, current.Protocol);
				if (reply.Error != null && reply.Error != "NO DATA")
					Interlocked.Increment(ref current.AdapterErrorCount);
				EcuId selected;
				lock (this.sync)
				{
					selected = current.SelectedEcu;
				}
				// Without headers the replies name no ECU: they are all the (only) answering ECU's.
				List<EcuMessage> answers = reply.Messages.Where(m => selected.IsUnknown || !current.HeadersOn || m.Ecu.Equals(selected)).OrderBy(m => m.Ecu).ToList();
				if (answers.Count == 0)
					throw reply.Messages.Count == 0 ? reply.ToException(request) : new NoDataException("The selected ECU " + selected + " did not answer " + request + ".");
				this.HandleResponse(this, answers.ToArray());
				return answers;
			}
			catch (ScanToolException ex) when (ex.Reason == ConnectionFailureReason.ConnectionLost)
			{
				// Recorded here too (whichever thread notices first), so the caller finds the loss reported.
				this.LinkLost(current.Link, ex);
				throw;
			}
			finally
			{
				lock (this.sync)
				{
					this.activeRequests--;
				}
			}
		}

		/// <summary>
		/// Reads the monitor status (service 01 PID 01); throws as <see cref="Request"/> does.
		/// </summary>
		internal MonitorStatusInfo ReadMonitorStatus()
		{
			MonitorStatusInfo status = MonitorStatusInfo.FromMessages(this.Request("0101"));
			if (status == null)
				throw new NoDataException("No ECU gave its monitor status.");
			return status;
		}

		/// <summary>
		/// The standard parameters (<see cref="PID"/>) the vehicle supports in service 01, in number order, from
		/// the support bitmaps of the answering ECUs (0100, then 0120, 0140, ... while a bitmap says the next one
		/// is supported). Throws as <see cref="Request"/> does when 0100 fails.
		/// </summary>
		internal IList<PID> ReadSupportedPids()
		{
			return this.ReadSupportedPidsByEcu().Values.SelectMany(pids => pids).Distinct().OrderBy(pid => pid.Number).ToList();
		}

		/// <summary>
		/// Reads a parameter's data bytes (A first) from the first answering ECU that gives them, with its request
		/// (<see cref="PID.PidCode"/>: service 01 for a standard parameter): the bytes after the reply's echo of
		/// the request. Throws as <see cref="Request"/> does, and <see cref="NoDataException"/> when no answer
		/// carries the parameter.
		/// </summary>
		internal byte[] ReadPid(PID pid)
		{
			string request = pid.PidCode;
			byte[] sent = Enumerable.Range(0, request.Length / 2).Select(i => Convert.ToByte(request.Substring(2 * i, 2), 16)).ToArray();
			foreach (EcuMessage message in this.Request(request))
			{
				if (!message.IsNegative && message.Data.Length >= sent.Length + pid.ByteCount && message.Data.Skip(1).Take(sent.Length - 1).SequenceEqual(sent.Skip(1)))
					return message.Data.Skip(sent.Length).Take(pid.ByteCount).ToArray();
			}
			throw new NoDataException("No ECU gave the data of " + request + ".");
		}

		/// <summary>
		/// Whether the vehicle gives PID <paramref name="pid"/> of service 01 (from its supported-PID bitmaps);
		/// throws as <see cref="Request"/> does.
		/// </summary>
		internal bool SupportsCurrentDataPid(int pid)
		{
			return this.ReadSupportedPids("01").Contains(pid);
		}

		/// <summary>
		/// The engine speed in rpm (service 01 PID 0C); throws as <see cref="Request"/> does.
		/// </summary>
		internal double ReadEngineRpm()
		{
			EcuMessage answer = this.Request("010C").FirstOrDefault(m => !m.IsNegative && m.Data.Length >= 4);
			if (answer == null)
				throw new NoDataException("No ECU gave the engine speed.");
			return GenericPIDResponse.Decode(0x0C, answer.Data.Skip(2).ToArray()).Value;
		}

		/// <summary>
		/// Makes the ECU at <paramref name="index"/> among those that answered the only one whose replies are
		/// used (an index out of range: the automatic choice), when connected on <paramref name="protocol"/>
		/// (AUTO or Unknown: on any protocol).
		/// </summary>
		internal void SelectEcu(int index, CommunicationProtocol protocol)
		{
			lock (this.sync)
			{
				Session current = this.session;
				if (current == null || (protocol.IsSpecific() && protocol != current.Protocol))
					return;
				current.SelectedEcu = index >= 0 && index < current.Ecus.Count ? current.Ecus[index] : EcuId.Unknown;
			}
			this.CachedPids.Forget();
		}

		#endregion

		#region Connecting

		private void Connect(int thisAttempt, bool doAutomaticSearch, ConnectionSettings connectionSettings, CancellationToken cancellation, Action<bool, Exception> connectionCompleted)
		{
			ElmLink newLink = null;
			try
			{
				WiFiPortDescriptor port = this.TargetPort(connectionSettings);
				TimeSpan commandTimeout = connectionSettings != null ? connectionSettings.CommandTimeout : TimeSpan.FromMilliseconds(DefaultCommandTimeoutMilliseconds);
				TimeSpan searchTimeout = connectionSettings != null ? connectionSettings.SearchTimeout : TimeSpan.FromMilliseconds(DefaultSearchTimeoutMilliseconds);
				bool logData = (connectionSettings != null && connectionSettings.LogData) || this.communicationSettings.LogData;
				bool keepHeadersOn = connectionSettings != null && connectionSettings.KeepHeadersOn;
				CommunicationProtocol requested = connectionSettings != null ? connectionSettings.PreferredCommunicationProtocol : this.communicationSettings.Protocol;

				MessageLog.Instance.AddConnectionMessage(string.Format(CultureInfo.InvariantCulture, "Connecting to {0}:{1}", port.IPAddress, port.TcpPort));
				newLink = ElmLink.Open(port.IPAddress, (int)port.TcpPort, commandTimeout, cancellation, this.LinkLost);
				lock (this.sync)
				{
					this.ThrowIfReplaced(thisAttempt);
					this.link = newLink;
				}
				this.SetStatus(thisAttempt, ConnectionStatus.WorkingToConnect, ConnectionFailureReason.None, null);

				IElmDevice adapter = this.SetUpAdapter(newLink, requested, doAutomaticSearch, commandTimeout, cancellation, logData);
				lock (this.sync)
				{
					this.ThrowIfReplaced(thisAttempt);
					this.device = adapter;
				}
				MessageLog.Instance.AddConnectionMessage("Adapter: " + adapter.Identification);

				// The first request makes the adapter search for the vehicle's protocol.
				ElmReply search = ElmReplyParser.Parse(this.Exchange(newLink, "0100", searchTimeout, cancellation, logData), "0100", false, CommunicationProtocol.Unknown);
				if (search.Messages.Count == 0)
					throw search.ToException("0100");
				CommunicationProtocol protocol = CommunicationProtocolExtensions.FromAdapterNumber(FirstLine(this.Exchange(newLink, "ATDPN", commandTimeout, cancellation, logData), "ATDPN"));
				MessageLog.Instance.AddConnectionMessage("Vehicle protocol: " + protocol.Describe());

				bool headersOn;
				List<EcuId> ecus = this.FindEcus(newLink, protocol, keepHeadersOn, commandTimeout, cancellation, logData, out headersOn);
				MessageLog.Instance.AddConnectionMessage("ECUs answering: " + string.Join(", ", ecus));

				Session newSession = new Session(newLink, protocol, headersOn, ecus, commandTimeout, logData);
				lock (this.sync)
				{
					this.ThrowIfReplaced(thisAttempt);
					this.session = newSession;
				}
				this.SetStatus(thisAttempt, ConnectionStatus.Connected, ConnectionFailureReason.None, null);
				this.OfferEcuSelection(newSession);

				string vin = this.ReadVinWhileConnecting(protocol);
				lock (this.sync)
				{
					this.ThrowIfReplaced(thisAttempt);
				}
				this.SetStatus(thisAttempt, ConnectionStatus.UpAndRunning, ConnectionFailureReason.None, vin);
				Complete(connectionCompleted, true, null);
			}
			catch (Exception ex)
			{
				ScanToolException failure = ex as ScanToolException ?? new ScanToolException(ConnectionFailureReasonExtensions.FromException(ex), ex.Message, ex);
				bool current;
				lock (this.sync)
				{
					current = thisAttempt == this.attempt;
					if (current && newLink != null && this.link == newLink)
					{
						this.link = null;
						this.session = null;
						this.device = null;
					}
				}
				if (newLink != null)
					newLink.Dispose();
				if (current)
				{
					MessageLog.Instance.AddConnectionMessage("Connection failed: " + failure.Message);
					this.SetStatus(thisAttempt, ConnectionStatus.Disconnected, failure.Reason, null);
				}
				Complete(connectionCompleted, false, failure);
			}
		}

		/// <summary>
		/// The adapter to connect to: the connection settings' Wi-Fi port when it names one, else the
		/// communication settings' port.
		/// </summary>
		private WiFiPortDescriptor TargetPort(ConnectionSettings connectionSettings)
		{
			PortDescriptor given = connectionSettings != null ? connectionSettings.Port : null;
			WiFiPortDescriptor port = given as WiFiPortDescriptor;
			if (given != null && port == null)
				throw new ScanToolException(ConnectionFailureReason.NotConfigured, "The scan tool reaches adapters over Wi-Fi only, and the connection settings name another kind of adapter.");

			if (port == null || !port.IsSet)
				port = this.communicationSettings.Port;
			string address = port.IPAddress;
			uint tcpPort = port.TcpPort;
			if (string.IsNullOrWhiteSpace(address) || tcpPort == 0 || tcpPort > 65535)
				throw new ScanToolException(ConnectionFailureReason.NotConfigured, "The communication settings hold no adapter address and port.");
			return new WiFiPortDescriptor { IPAddress = address.Trim(), TcpPort = tcpPort };
		}

		/// <summary>
		/// Resets the adapter and sets it up: no echo, no line feeds, no spaces, no headers, the protocol to
		/// use; returns its identification (ATI) and description (AT@1; an adapter that does not know it answers "?").
		/// </summary>
		private IElmDevice SetUpAdapter(ElmLink adapterLink, CommunicationProtocol requested, bool doAutomaticSearch, TimeSpan timeout, CancellationToken cancellation, bool logData)
		{
			string reset = FirstLine(this.Exchange(adapterLink, "ATZ", timeout, cancellation, logData), "ATZ");
			if (reset == null)
				throw new ScanToolException(ConnectionFailureReason.AdapterNotResponding, "The adapter gave no identification after ATZ.");

			// Adapters that do not know one of these settings keep their default; the reply parser reads both.
			foreach (string command in new[] { "ATE0", "ATL0", "ATS0", "ATH0" })
				this.Exchange(adapterLink, command, timeout, cancellation, logData);

			string protocolCommand = "ATSP" + (requested.IsSpecific() ? (doAutomaticSearch ? "A" : string.Empty) + requested.ToAdapterNumber() : "0");
			if (!IsOk(this.Exchange(adapterLink, protocolCommand, timeout, cancellation, logData)))
				throw new ScanToolException(ConnectionFailureReason.AdapterNotResponding, "The adapter refused " + protocolCommand + ".");

			string identification = FirstLine(this.Exchange(adapterLink, "ATI", timeout, cancellation, logData), "ATI");
			string description = FirstLine(this.Exchange(adapterLink, "AT@1", timeout, cancellation, logData), "AT@1");
			return new ElmDevice(identification ?? reset, description == "?" ? null : description);
		}

		/// <summary>
		/// Finds the ECUs that answer 0100, with headers on. Headers stay on for the session when several ECUs
		/// answer (or when asked to); otherwise they go off again. Without headers, a single Unknown ECU stands
		/// for the answering ones.
		/// </summary>
		private List<EcuId> FindEcus(ElmLink adapterLink, CommunicationProtocol protocol, bool keepHeadersOn, TimeSpan timeout, CancellationToken cancellation, bool logData, out bool headersOn)
		{
			headersOn = false;
			if (IsOk(this.Exchange(adapterLink, "ATH1", timeout, cancellation, logData)))
			{
				ElmReply reply = ElmReplyParser.Parse(this.Exchange(adapterLink, "0100", timeout, cancellation, logData), "0100", true, protocol);
				List<EcuId> ecus = reply.Messages.Select(m => m.Ecu).Where(e => !e.IsUnknown).Distinct().OrderBy(e => e).ToList();
				if (ecus.Count > 0)
				{
					if (keepHeadersOn || ecus.Count > 1)
						headersOn = true;
					else
						headersOn = !IsOk(this.Exchange(adapterLink, "ATH0", timeout, cancellation, logData));
					return ecus;
				}
				headersOn = !IsOk(this.Exchange(adapterLink, "ATH0", timeout, cancellation, logData));
			}
			return new List<EcuId> { EcuId.Unknown };
		}

		private void OfferEcuSelection(Session newSession)
		{
			EventHandler<SelectedECUEventArgs> handlers = this.SelectECU;
			if (handlers == null)
				return;

			SelectedECUEventArgs e = new SelectedECUEventArgs(newSession.Ecus, newSession.Protocol);
			this.Raise(handlers, e);
			if (e.SelectedEcu != null && !e.SelectedEcu.IsUnknown && newSession.Ecus.Contains(e.SelectedEcu))
			{
				lock (this.sync)
				{
					newSession.SelectedEcu = e.SelectedEcu;
				}
			}
		}

		/// <summary>
		/// The VIN (service 09 PID 02), or null when the vehicle does not give it; only a broken or closed
		/// link fails the connection.
		/// </summary>
		private string ReadVinWhileConnecting(CommunicationProtocol protocol)
		{
			try
			{
				string vin = VehicleInformationReader.DecodeVin(this.Request("0902"), protocol.IsCan());
				MessageLog.Instance.AddConnectionMessage(vin != null ? "VIN: " + vin : "The vehicle gave no VIN.");
				return vin;
			}
			catch (ScanToolException ex) when (ex.Reason != ConnectionFailureReason.ConnectionLost && ex.Reason != ConnectionFailureReason.NotConnected)
			{
				MessageLog.Instance.AddConnectionMessage("The vehicle gave no VIN: " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Throws Canceled when a newer attempt, a disconnect or a close has replaced this attempt (called with
		/// the lock held).
		/// </summary>
		private void ThrowIfReplaced(int thisAttempt)
		{
			if (thisAttempt != this.attempt)
				throw new ScanToolException(ConnectionFailureReason.Canceled, "The connection attempt was stopped.");
		}

		#endregion

		#region Closing

		private void Close(ConnectionFailureReason reason, string logMessage)
		{
			ElmLink closing;
			CancellationTokenSource cancellation;
			int closingAttempt;
			bool wasOpen;
			lock (this.sync)
			{
				closing = this.link;
				cancellation = this.attemptCancellation;
				this.link = null;
				this.session = null;
				this.device = null;
				this.attemptCancellation = new CancellationTokenSource();
				wasOpen = this.connectionDetails.ConnectionStatus != ConnectionStatus.Disconnected;
				closingAttempt = ++this.attempt;
			}

			cancellation.Cancel();
			if (closing != null)
				closing.Dispose();
			if (wasOpen)
			{
				MessageLog.Instance.AddConnectionMessage(logMessage);
				this.SetStatus(closingAttempt, ConnectionStatus.Disconnected, reason, null);
			}
		}

		/// <summary>
		/// Called by a link that broke: a connected session reports the loss; an attempt in progress reports
		/// its own failure.
		/// </summary>
		private void LinkLost(ElmLink lostLink, ScanToolException reason)
		{
			ConnectionStatusDetails details;
			lock (this.sync)
			{
				if (this.link != lostLink)
					return;
				bool wasConnected = this.session != null;
				this.link = null;
				this.session = null;
				this.device = null;
				details = wasConnected ? this.UpdateStatus(this.attempt, ConnectionStatus.Disconnected, reason.Reason, null) : null;
			}

			if (details == null)
				return;

			string message = "The connection to the adapter was lost.";
			MessageLog.Instance.AddConnectionMessage(message);
			this.RaiseStatus(details);
			this.Raise(this.DisplayUserMessage, new UserMessageEventArgs(MessageLog.ScanTool.Category, message));
		}

		#endregion

		#region Reading

		private TroubleCodeGroup ReadTroubleCodes(ReadCodeOptions options, bool clearFirst)
		{
			try
			{
				bool can = this.ConnectedProtocol.IsCan();
				string clearOutcome = clearFirst || options.ClearsCodesFirst ? this.ClearCodes() : null;

				List<EcuId> ecusWithLampOn = new List<EcuId>();
				foreach (EcuMessage message in this.RequestOrNone("0101"))
				{
					if (!message.IsNegative && message.Data.Length >= 3 && (message.Data[2] & 0x80) != 0)
						ecusWithLampOn.Add(message.Ecu);
				}

				List<TroubleCode> confirmed = options.ReadsCurrentCodes ? TroubleCode.FromMessages(this.RequestOrNone("03"), TroubleCodeType.Confirmed, can, ecusWithLampOn) : new List<TroubleCode>();
				List<TroubleCode> pending = options.ReadsCurrentCodes ? TroubleCode.FromMessages(this.RequestOrNone("07"), TroubleCodeType.Pending, can, ecusWithLampOn) : new List<TroubleCode>();
				List<TroubleCode> permanent = new List<TroubleCode>();
				if (options.ReadsHistoricalCodes)
				{
					IList<EcuMessage> permanentAnswers = this.RequestOrNone("0A");
					this.PermanentCodesUnanswered = permanentAnswers.Count == 0;
					permanent = TroubleCode.FromMessages(permanentAnswers, TroubleCodeType.Permanent, can, ecusWithLampOn);
				}
				if (options.ModulesToRequest != null)
				{
					foreach (List<TroubleCode> codes in new[] { confirmed, pending, permanent })
						codes.RemoveAll(c => !options.ModulesToRequest.Contains(c.Ecu));
				}

				int warmUps = 0;
				EcuMessage warmUpAnswer = this.RequestOrNone("0130").FirstOrDefault(m => !m.IsNegative && m.Data.Length >= 3);
				if (warmUpAnswer != null)
					warmUps = warmUpAnswer.Data[2];

				List<string> allCodes = confirmed.Concat(pending).Concat(permanent).Select(c => c.Code).ToList();
				string processed = clearOutcome ?? (allCodes.Count > 0 ? string.Join(" ", allCodes) : "NO CODES");
				return new TroubleCodeGroup(confirmed, pending, permanent, ecusWithLampOn.Count > 0, warmUps, processed);
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the trouble codes failed: " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Clears the trouble codes (service 04): "CLEARED" when the ECUs confirm, "NO DATA" when none answers,
		/// else the refusal (e.g. "CONDITIONS NOT CORRECT", when the engine runs). When some ECUs confirm and
		/// others refuse, <see cref="HEXReply.CLEARED_WITH_NONFATAL_NSES"/> followed by each refusal after
		/// <see cref="ScanToolOutputConstants.CLEARED_WITH_NONFATAL_NSES"/>.
		/// </summary>
		private string ClearCodes()
		{
			IList<EcuMessage> answers;
			try
			{
				answers = this.Request("04");
			}
			catch (NoDataException)
			{
				return "NO DATA";
			}

			if (answers.Any(m => !m.IsNegative))
			{
				MessageLog.Instance.AddConnectionMessage("Trouble codes cleared.");
				List<string> refusals = answers.Where(m => m.IsNegative).Select(m => ScanToolOutputConstants.CLEARED_WITH_NONFATAL_NSES + " " + m.NegativeResponseText).ToList();
				return refusals.Count == 0 ? HEXReply.CLEARED : HEXReply.CLEARED_WITH_NONFATAL_NSES + " " + string.Join(" ", refusals);
			}
			return answers[0].NegativeResponseText;
		}

		/// <summary>
		/// The PIDs the vehicle gives in service 01, or in frame 0 of service 02, from the supported-PID
		/// bitmaps (PIDs 00, 20, 40, ...; each bitmap's last bit says whether the next one exists); the bitmap
		/// PIDs themselves are included. Throws <see cref="NoDataException"/> when none answers.
		/// </summary>
		private SortedSet<int> ReadSupportedPids(string service)
		{
			bool freezeFrame = service == "02";
			int dataStart = freezeFrame ? 3 : 2;
			SortedSet<int> pids = new SortedSet<int>();
			for (int first = 0; first <= 0xE0; first += 0x20)
			{
				string request = service + first.ToString("X2", CultureInfo.InvariantCulture) + (freezeFrame ? "00" : string.Empty);
				IList<EcuMessage> answers = first == 0 ? this.Request(request) : this.RequestOrNone(request);
				bool more = false;
				foreach (EcuMessage answer in answers.Where(m => !m.IsNegative && m.Data.Length >= dataStart + 4))
				{
					pids.Add(first);
					for (int bit = 0; bit < 32; bit++)
					{
						if ((answer.Data[dataStart + bit / 8] & (0x80 >> (bit % 8))) != 0)
							pids.Add(first + bit + 1);
					}
					more |= (answer.Data[dataStart + 3] & 0x01) != 0;
				}
				if (!more)
					break;
			}
			return pids;
		}

		private IList<EcuMessage> RequestOrNone(string request)
		{
			try
			{
				return this.Request(request);
			}
			catch (NoDataException)
			{
				return new List<EcuMessage>();
			}
		}

		#endregion

		#region Helpers

		private string Exchange(ElmLink adapterLink, string command, TimeSpan timeout, CancellationToken cancellation, bool logData)
		{
			if (logData)
				Trace.WriteLine("Scan tool > " + command);
			string reply = adapterLink.Exchange(command, timeout, cancellation);
			if (logData)
				Trace.WriteLine("Scan tool < " + reply.Replace('\r', ' ').Replace('\n', ' ').Trim());
			return reply;
		}

		/// <summary>
		/// The first line of an AT command's reply that is neither the command's echo nor "OK"; null when none.
		/// </summary>
		private static string FirstLine(string reply, string command)
		{
			foreach (string line in reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string text = line.Trim();
				string compact = ElmReplyParser.Compact(text);
				if (compact.Length > 0 && compact != command && compact != "OK")
					return text;
			}
			return null;
		}

		private static bool IsOk(string reply)
		{
			foreach (string line in reply.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (ElmReplyParser.Compact(line) == "OK")
					return true;
			}
			return false;
		}

		private void SetStatus(int forAttempt, ConnectionStatus status, ConnectionFailureReason reason, string vin)
		{
			ConnectionStatusDetails details;
			lock (this.sync)
			{
				details = this.UpdateStatus(forAttempt, status, reason, vin);
			}
			if (details != null)
				this.RaiseStatus(details);
		}

		/// <summary>
		/// Records a new status of an attempt (called with the lock held); null when the attempt has been
		/// replaced, or when it already ended (a second report of the same end keeps the first reason).
		/// </summary>
		private ConnectionStatusDetails UpdateStatus(int forAttempt, ConnectionStatus status, ConnectionFailureReason reason, string vin)
		{
			if (forAttempt != this.attempt)
				return null;
			if (status == ConnectionStatus.Disconnected && this.connectionDetails.ConnectionStatus == ConnectionStatus.Disconnected)
				return null;
			CommunicationProtocol protocol = this.session != null ? this.session.Protocol : CommunicationProtocol.Unknown;
			this.connectionDetails = new ConnectionStatusDetails(status, protocol, vin, status == ConnectionStatus.Disconnected ? reason : ConnectionFailureReason.None);
			return this.connectionDetails;
		}

		private void RaiseStatus(ConnectionStatusDetails details)
		{
			this.Raise(this.ConnectionChanged, new ConnectionStateEventArgs(details.ConnectionStatus));
			this.Raise(this.ConnectionDetailsChanged, new ConnectionStatusDetailsEventArgs(details));
		}

		/// <summary>
		/// Raises an event to each subscriber; a subscriber that throws is written to the trace log and does
		/// not stop the others or the scan tool.
		/// </summary>
		private void Raise<T>(EventHandler<T> handlers, T e)
		{
			if (handlers == null)
				return;
			foreach (EventHandler<T> handler in handlers.GetInvocationList())
			{
				try
				{
					handler(this, e);
				}
				catch (Exception ex)
				{
					Trace.WriteLine("A scan tool event subscriber failed: " + ex);
				}
			}
		}

		private static void Complete(Action<bool, Exception> connectionCompleted, bool success, Exception failure)
		{
			if (connectionCompleted == null)
				return;
			try
			{
				connectionCompleted(success, failure);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("The scan tool's connection callback failed: " + ex);
			}
		}

		#endregion

		#region Session

		/// <summary>
		/// What the scan tool knows of a connected vehicle: the link, the protocol, whether replies carry
		/// headers, the ECUs that answer and the one selected.
		/// </summary>
		private sealed class Session
		{
			internal Session(ElmLink link, CommunicationProtocol protocol, bool headersOn, List<EcuId> ecus, TimeSpan commandTimeout, bool logData)
			{
				this.Link = link;
				this.Protocol = protocol;
				this.HeadersOn = headersOn;
				this.Ecus = ecus;
				this.CommandTimeout = commandTimeout;
				this.LogData = logData;
				this.SelectedEcu = EcuId.Unknown;
			}

			internal ElmLink Link { get; }

			internal CommunicationProtocol Protocol { get; }

			internal bool HeadersOn { get; }

			internal List<EcuId> Ecus { get; }

			internal TimeSpan CommandTimeout { get; }

			internal bool LogData { get; }

			/// <summary>
			/// The ECU whose replies are used; Unknown for every ECU (changed with the scan tool's lock held).
			/// </summary>
			internal EcuId SelectedEcu { get; set; }

			/// <summary>
			/// How many requests the adapter answered with an error line other than NO DATA (counted with Interlocked).
			/// </summary>
			internal int AdapterErrorCount;

			/// <summary>
			/// The milliseconds each parameter of the last frame of live values took to read; 0 before the first.
			/// </summary>
			internal double MillisecondsPerPID { get; set; }
		}

		#endregion
	}
}

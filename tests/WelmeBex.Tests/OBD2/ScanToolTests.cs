using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ObdAdapter;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using Xunit;

namespace WelmeBex.Tests.OBD2
{
	/// <summary>
	/// The app's scan tool against the adapter stand-in (and, for the failure paths, against no adapter or
	/// a scripted one), all on 127.0.0.1.
	/// </summary>
	[Collection("ScanTool")]
	public class ScanToolTests : ScanToolTestBase
	{
		[Fact]
		public void HomeScreenConnectReportsProtocolAndVin()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				List<ConnectionStatus> statuses = new List<ConnectionStatus>();
				ManualResetEventSlim ended = new ManualResetEventSlim();
				// The wait ends on Disconnected as well as UpAndRunning, so a failed connection
				// ends the test quickly instead of running until Patience.
				EventHandler<ConnectionStatusDetailsEventArgs> handler = (sender, e) =>
				{
					statuses.Add(e.Status);
					if (e.Status == ConnectionStatus.UpAndRunning || e.Status == ConnectionStatus.Disconnected)
						ended.Set();
				};
				ScanToolOperations.Instance.ConnectionStatusDetailsChanged += handler;
				try
				{
					ScanToolOperations.Instance.ConnectToSavedScanTool();
					Assert.True(ended.Wait(Patience));
				}
				finally
				{
					ScanToolOperations.Instance.ConnectionStatusDetailsChanged -= handler;
				}

				ConnectionStatusDetails details = ScanToolOperations.Instance.ConnectionStatusDetails;
				// Every status raised is recorded, so this checks both the order of the statuses
				// and that nothing extra was raised.
				Assert.Equal(new[] { ConnectionStatus.Connecting, ConnectionStatus.WorkingToConnect, ConnectionStatus.Connected, ConnectionStatus.UpAndRunning }, statuses);
				Assert.Equal(CommunicationProtocol.ISO15765CAN11Bit500K, Tool.ConnectedProtocol);
				Assert.Equal(server.Car.Vin, details.Vin);
				Assert.Equal("1.5", Tool.GetElmDevice().Version);
				Assert.Equal(ConnectionState.PortConnectedDeviceConnectedStandby, Tool.State);
			}
		}

		[Fact]
		public void MonitorStatusPidIsDecoded()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect());

				MonitorStatusInfo status = ScanToolOperations.Instance.getMonitorStatus();

				Assert.True(status.MilOn);
				Assert.Equal(2, status.TroubleCodeCount);
				// IsReady fills reasons by ref. With two incomplete monitors allowed, only the lit
				// lamp fails the check; the stricter standard also lists the incomplete
				// evaporative monitor.
				List<string> reasons = null;
				Assert.False(status.IsReady(ReadinessStandard.TwoIncompleteMonitorsAllowed, ref reasons));
				Assert.Equal(new[] { "Malfunction indicator lamp is on" }, reasons);
				Assert.False(status.IsReady(ReadinessStandard.AllMonitorsComplete, ref reasons));
				Assert.Contains("Evaporative system monitor not complete", reasons);
			}
		}

		[Fact]
		public void StoredCodesAreReadThenCleared()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect());

				TroubleCodeGroup codes = ScanToolFactory.ScanTool.ReadTroubleCodes(ReadCodeOptions.Default);
				Assert.Equal(new[] { "P0301", "P0420" }, codes.ConfirmedDiagnosticTroubleCodes.Select(c => c.Code));
				Assert.All(codes.ConfirmedDiagnosticTroubleCodes, c => Assert.True(c.WarningLightIlluminates));
				Assert.Equal(new[] { "P0171" }, codes.PendingDiagnosticTroubleCodes.Select(c => c.Code));
				Assert.True(codes.HasNumWarmUpsOrMILOn());

				// The second read, given a callback, ends with the codes cleared on the car. The
				// codes that were confirmed before are then reported as stored.
				TroubleCodeGroup cleared = ScanToolFactory.ScanTool.ReadTroubleCodes(ReadCodeOptions.Default, group => Assert.NotNull(group));

				Assert.Equal("CLEARED", cleared.Processed_ScanToolResponse);
				Assert.Empty(cleared.ConfirmedDiagnosticTroubleCodes);
				Assert.Empty(server.Car.StoredCodes);
				Assert.Equal(new[] { "P0301", "P0420" }, cleared.StoredDiagnosticTroubleCodes.Select(c => c.Code));
			}
		}

		[Fact]
		public void VehicleInformationIsReadWithHeadersOn()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect(new ConnectionSettings(CommunicationProtocol.AUTO, 0, false, new WiFiPortDescriptor(), true, 2000, 5000)));
				List<string> progress = new List<string>();

				// progress.Add collects each progress message the reader reports; three are
				// expected.
				Service09Results results = new VehicleInformationReader(Tool, Tool.ConnectedProtocol, progress.Add).ReadData();

				Assert.Equal(server.Car.Vin, results.VIN);
				Assert.Equal(server.Car.CalibrationId, results.CalibrationIDs);
				Assert.Equal(string.Empty, results.CalibrationVerificationNumbers);
				Assert.Equal(3, progress.Count);
			}
		}

		[Fact]
		public void WrongAddressEndsInFailedState()
		{
			// ClosedPort frees its port before returning, so the connection is refused and the
			// failure maps to AdapterNotFound.
			PointAt(ClosedPort());

			Exception failure = Connect();

			Assert.Equal(ConnectionFailureReason.AdapterNotFound, ConnectionFailureReasonExtensions.FromException(failure));
			Assert.Equal(ConnectionStatus.Disconnected, Tool.ConnectionDetails.ConnectionStatus);
			Assert.Equal(ConnectionFailureReason.AdapterNotFound, Tool.ConnectionDetails.FailureReason);
			// With no connection, reading the monitor status yields null rather than throwing.
			Assert.Null(ScanToolOperations.Instance.getMonitorStatus());
		}

		[Fact]
		public void StoppedAdapterIsReportedAsLostConnection()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect());
				ManualResetEventSlim lost = new ManualResetEventSlim();
				UserMessageEventArgs message = null;
				EventHandler<ConnectionStateEventArgs> changed = (sender, e) =>
				{
					if (!e.IsConnected)
						lost.Set();
				};
				ManualResetEventSlim toldUser = new ManualResetEventSlim();
				EventHandler<UserMessageEventArgs> told = (sender, e) =>
				{
					message = e;
					toldUser.Set();
				};
				Tool.ConnectionChanged += changed;
				Tool.DisplayUserMessage += told;
				try
				{
					// Stopping the server mid-connection must raise both a disconnected state
					// change and a user message.
					server.Dispose();
					Assert.True(lost.Wait(Patience));
					Assert.True(toldUser.Wait(Patience));
				}
				finally
				{
					Tool.ConnectionChanged -= changed;
					Tool.DisplayUserMessage -= told;
				}

				Assert.Equal(ConnectionFailureReason.ConnectionLost, Tool.ConnectionDetails.FailureReason);
				Assert.NotNull(message);
				// After the loss, reading trouble codes returns null, while the vehicle
				// information reader throws with NotConnected.
				Assert.Null(Tool.ReadTroubleCodes(ReadCodeOptions.Default));
				ScanToolException notConnected = Assert.ThrowsAny<ScanToolException>(() => new VehicleInformationReader(Tool, CommunicationProtocol.AUTO, null).ReadData());
				Assert.Equal(ConnectionFailureReason.NotConnected, notConnected.Reason);
			}
		}

		[Fact]
		public void PendingRequestFailsWhenTheAdapterDropsTheLink()
		{
			using (ScriptedAdapter adapter = new ScriptedAdapter(CanCarThatDropsOn0101))
			{
				PointAt(adapter.Port);
				Assert.Null(Connect());
				Stopwatch watch = Stopwatch.StartNew();

				// The script closes the link on 0101, so this request fails at once.
				Assert.Null(ScanToolOperations.Instance.getMonitorStatus());

				// The request must fail within 2 s instead of waiting for its timeout.
				Assert.True(watch.Elapsed < TimeSpan.FromSeconds(2), "The request waited for its timeout instead of failing with the link.");
				Assert.Equal(ConnectionFailureReason.ConnectionLost, Tool.ConnectionDetails.FailureReason);
			}
		}

		[Fact]
		public void SilentAdapterTimesOut()
		{
			// The script answers nothing, so every command goes unanswered and the attempt must
			// fail with Timeout.
			using (ScriptedAdapter adapter = new ScriptedAdapter(command => string.Empty))
			{
				PointAt(adapter.Port);

				Exception failure = Connect(new ConnectionSettings(CommunicationProtocol.AUTO, 0, false, null, false, 300, 1000));

				Assert.Equal(ConnectionFailureReason.Timeout, ConnectionFailureReasonExtensions.FromException(failure));
				Assert.Equal(ConnectionFailureReason.Timeout, Tool.ConnectionDetails.FailureReason);
			}
		}

		/// <summary>
		/// A car with one engine ECU on 11 bit CAN that answers the connection sequence, then closes the link
		/// when asked for its monitor status.
		/// </summary>
		private static string CanCarThatDropsOn0101(string command)
		{
			switch (command)
			{
				case "ATZ":
				case "ATI":
					return "ELM327 v2.1";
				case "ATDPN":
					return "A6";
				case "0100":
					return "41 00 BE 3F A8 13";
				case "0902":
					return "NO DATA";
				case "0101":
					return null;
				default:
					// Any other AT command is acknowledged with OK, and any other request gets NO
					// DATA.
					return command.StartsWith("AT", StringComparison.Ordinal) ? "OK" : "NO DATA";
			}
		}
	}
}

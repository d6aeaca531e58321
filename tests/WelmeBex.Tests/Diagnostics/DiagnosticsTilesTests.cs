using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// The home screen's Read Fault Codes, Clear Fault Codes and Freeze Frame tiles, run through the host with
	/// the adapter stand-in (or with no adapter listening).
	/// </summary>
	[Collection("Host")]
	public class DiagnosticsTilesTests : IDisposable
	{
		private AdapterServer adapter;

		/// <summary>
		/// Unless a test starts an adapter, the adapter's address is a port on 127.0.0.1 where nothing listens.
		/// </summary>
		public DiagnosticsTilesTests()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
		}

		public void Dispose()
		{
			OBD2Main.ScanToolFunctionDelegate = null;
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		[Fact]
		public void ReadFaultCodesListsTheConfirmedAndPendingCodes()
		{
			this.adapter = LaunchConnected();

			Open("ReadFaults");

			Assert.True(WaitFor(screen => screen.Contains("[row] P0171")));
			Assert.Equal(new[] { "[title] Trouble Codes", "[back] Back", "[bar] Menu", "[header] Confirmed Trouble Codes", "[row] P0301", "[row] P0420", "[header] Pending Trouble Codes", "[row] P0171" }, Lines().Take(8));
		}

		[Fact]
		public void ThePermanentCodesChosenInTheCodeTypeDialogAreRead()
		{
			this.adapter = LaunchConnected();
			Open("ReadFaults");
			Assert.True(WaitFor(screen => screen.Contains("[row] P0171")));
			// A scan tool extension has the user pick the kinds of codes, and the car left the permanent codes
			// unanswered at the last read (so the dialog offers them).
			OBD2Main.ScanToolFunctionDelegate = function => function == ScanToolFunction.SupportsOBD2IPT;
			typeof(ScanTool).GetProperty("PermanentCodesUnanswered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ScanTool.Instance, true);

			Host.Execute("tap Menu");
			Host.Execute("tap Read Codes");
			Assert.True(WaitFor(screen => screen.Contains("[row] Permanent Trouble Codes")));
			Host.Execute("tap Permanent Trouble Codes");
			Host.Execute("tap Done");

			// Only the permanent codes are read: the confirmed codes are not.
			Assert.True(WaitFor(screen => screen.IndexOf("[row] No codes detected") == screen.IndexOf("[header] Confirmed Trouble Codes") + 1));
			List<string> lines = Lines();
			Assert.Equal(new[] { "[row] P0301", "[row] P0420" }, lines.Skip(lines.IndexOf("[header] Permanent Trouble Codes") + 1).Take(2));
		}

		[Fact]
		public void ClearFaultCodesClearsThemAndAReadFindsNone()
		{
			this.adapter = LaunchConnected();
			Open("ClearFaults");
			Assert.True(WaitFor(screen => screen.Contains("[row] P0171")));
			Assert.Equal("[title] Clear Fault Codes", Lines()[0]);

			Host.Execute("tap Clear Codes");

			Assert.True(WaitFor(screen => !screen.Contains("[row] P0171")));
			Assert.Empty(this.adapter.Car.StoredCodes);
			Host.Execute("back");
			Open("ReadFaults");
			Assert.True(WaitFor(screen => screen.Contains("[header] Pending Trouble Codes")));
			Assert.Equal(new[] { "[header] Confirmed Trouble Codes", "[row] No codes detected", "[header] Pending Trouble Codes", "[row] No codes detected" }, Lines().Skip(3).Take(4));
		}

		[Fact]
		public void FreezeFrameShowsTheCodeAndTheValuesStoredWithIt()
		{
			this.adapter = LaunchConnected();

			Open("FreezeFrame");

			Assert.True(WaitFor(screen => screen.Contains("[row] P0301")));
			List<string> lines = Lines();
			Assert.Equal("[title] Freeze Frame", lines[0]);
			Assert.Contains("[row] Engine coolant temperature - 88 °C", lines);
			Assert.Contains("[row] Intake air temperature - 26 °C", lines);
		}

		[Fact]
		public void WithoutAConnectionTheTroubleCodesScreenSaysSo()
		{
			LaunchDisconnected();

			Open("ReadFaults");

			Assert.Equal("[alert] Trouble Codes", Lines()[0]);
			Assert.Contains("not connected", Lines()[1]);
			Host.Execute("tap OK");
			Assert.Equal(new[] { "[title] Trouble Codes", "[back] Back", "[bar] Menu", "[bar] Connect" }, Lines());
		}

		[Fact]
		public void WithoutAConnectionTheFreezeFrameScreenSaysSo()
		{
			LaunchDisconnected();

			Open("FreezeFrame");

			Assert.Equal("[alert] Freeze Frame", Lines()[0]);
			Assert.Contains("not connected", Lines()[1]);
		}

		/// <summary>
		/// Launches the app with the adapter stand-in (returned) and waits until the home screen's connection is up.
		/// </summary>
		internal static AdapterServer LaunchConnected()
		{
			AdapterServer adapter = AdapterServer.Start(0);
			StartTests.PointAt(adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			return adapter;
		}

		/// <summary>
		/// Launches the app with no adapter and waits until the home screen's connection attempt has failed.
		/// </summary>
		internal static void LaunchDisconnected()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			Assert.True(WaitFor(screen => ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.Disconnected && screen.Contains("[bar] Connect")));
		}

		/// <summary>
		/// Taps a home tile, accepting the licence agreement when the app asks for it first.
		/// </summary>
		internal static void Open(string tile)
		{
			Host.Execute("tap " + tile);
			if (Host.Screen()[0].EndsWith("[button] Accept"))
				Host.Execute("tap Accept");
		}

		/// <summary>
		/// The screen's lines without their numbers.
		/// </summary>
		internal static List<string> Lines()
		{
			return Host.Screen().Select(line => line.Substring(line.IndexOf(' ') + 1)).ToList();
		}

		/// <summary>
		/// Runs the host's queued work until the screen meets the condition; false after 15 seconds.
		/// </summary>
		internal static bool WaitFor(Func<List<string>, bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition(Lines()))
			{
				if (watch.Elapsed > TimeSpan.FromSeconds(15))
					return false;
				Host.Execute("wait 0.1");
			}
			return true;
		}
	}
}

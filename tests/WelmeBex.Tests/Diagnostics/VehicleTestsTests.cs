using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using Xunit;
using static WelmeBex.Tests.Diagnostics.DiagnosticsTilesTests;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// I/M readiness (the iPhone tile), the iPad menu's Vehicle Tests (monitors, oxygen sensors, on-board tests,
	/// vehicle information) and Diagnostics (trouble codes, freeze frame, PID grid, diagnostic report) rows, run
	/// through the host with the adapter stand-in, or with no adapter listening.
	/// </summary>
	[Collection("Host")]
	public class VehicleTestsTests : IDisposable
	{
		private AdapterServer adapter;

		public VehicleTestsTests()
		{
			StartTests.PointAt(ScanToolTestBase.ClosedPort());
		}

		/// <summary>
		/// Besides the host, the iPad menu's first appearance (static in the app) is reset, as a new start of the app
		/// would have it: the menu asks again for the registration when it first appears.
		/// </summary>
		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			typeof(MainViewControlleriPad).GetField("FirstAppearance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		[Fact]
		public void ImReadinessShowsTheMonitorsAndReadsThemAgainWhenPulledOrReopened()
		{
			this.adapter = LaunchConnected();

			Open("MonitorStatus");
			Assert.True(WaitFor(lines => lines.Contains("[row] Catalyst | Available | Complete")));
			Assert.Contains("[row] Heated catalyst", Lines());
			Assert.Equal("[label] Insufficient Monitor Tests Complete", Lines().Last());

			// A clear resets the monitors; the pull shows them incomplete.
			this.adapter.Car.ClearCodes();
			Host.Execute("pull");
			Assert.True(WaitFor(lines => lines.Contains("[row] Catalyst | Available")));
			Assert.Equal("[label] Insufficient Monitor Tests Complete", Lines().Last());

			// Driven until only the evaporative system is incomplete: one incomplete monitor is allowed.
			this.adapter.Car.Advance(TimeSpan.FromSeconds(400));
			Host.Execute("back");
			StartTests.CloseVehicleSheets();
			Open("MonitorStatus");
			Assert.True(WaitFor(lines => lines.Contains("[row] Catalyst | Available | Complete")));
			Assert.Contains("[row] Evaporative system | Available", Lines());
			Assert.Equal("[label] Sufficient Monitor Tests Complete", Lines().Last());
		}

		[Fact]
		public void VehicleTestsTabsShowTheMonitorsOxygenSensorsOnBoardTestsAndVehicleInformation()
		{
			this.adapter = StartTests.LaunchPadConnected();

			Host.Execute("tap Vehicle Tests");
			Assert.True(WaitFor(lines => lines.Contains("[row] Oxygen sensor | Available | Complete")));
			Assert.Contains("[tab] I/M Readiness Status (selected)", Lines());

			Host.Execute("tap Tab 2");
			Host.Execute("tap Read");
			Assert.True(WaitFor(lines => lines.Contains("[header] Oxygen sensor bank 1 sensor 1")));
			Assert.Contains(Lines(), l => l.StartsWith("[row] Rich to lean sensor threshold voltage - 0.45"));

			Host.Execute("tap Tab 3");
			Host.Execute("tap Read");
			Assert.True(WaitFor(lines => lines.Contains("[header] Catalyst bank 1")));
			Assert.Contains("[row] Test 80 - 328 (0 - 256)", Lines());

			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[row] VIN - " + this.adapter.Car.Vin)));
		}

		[Fact]
		public void DiagnosticsTabsShowTheCodesFrameAndPidsAndTheReportRunsToItsEndOrIsStopped()
		{
			this.adapter = StartTests.LaunchPadConnected();

			Host.Execute("tap Diagnostics");
			Assert.True(WaitFor(lines => lines.Contains("[row] P0171")));
			Host.Execute("tap Tab 2");
			Assert.True(WaitFor(lines => lines.Contains("[header] Freeze Frame Data")));
			Host.Execute("tap Tab 3");
			Assert.True(WaitFor(lines => lines.Any(l => l.StartsWith("[row] Engine speed - "))));

			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Report complete")));
			Assert.Contains("[row] Freeze Frame - P0301 >", Lines());

			Host.Execute("tap Menu");
			Host.Execute("tap New Report");
			Host.Execute("tap Menu");
			Host.Execute("tap Stop Report");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Stopped")));
			Assert.Contains(Lines(), l => l.EndsWith(" - Stopped"));
			Assert.Contains(Lines(), l => l.EndsWith(" - Queued"));
		}

		[Fact]
		public void TheReportsRowsShowWhatEachItemReadAndOpenIt()
		{
			this.adapter = OpenReport();

			List<string> rows = Lines().SkipWhile(l => l != "[header] Diagnostic Report").Skip(1).Take(7).ToList();
			Assert.Matches(@"^\[row\] Monitor Status - \d of 7 monitors complete >$", rows[0]);
			Assert.Equal(new[] { "[row] Trouble Codes - P0301, P0420, P0171 >", "[row] Freeze Frame - P0301 >", "[row] Oxygen Sensors - Test results: 1 >",
				"[row] On Board Tests - Test results: 2 >", "[row] Vehicle Information - " + this.adapter.Car.Vin }, rows.Skip(1).Take(5));

			Host.Execute("tap Freeze Frame - P0301");
			Assert.True(WaitFor(lines => lines.Contains("[row] Engine coolant temperature - 88 °C")));
			Assert.Contains("[back] Diagnostic Report", Lines());
			Host.Execute("back");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Report complete")));
			Host.Execute("tap Trouble Codes - P0301");
			Assert.Equal(new[] { "[back] Diagnostic Report", "[bar] Menu", "[header] Confirmed Trouble Codes", "[row] P0301", "[row] P0420" },
				Lines().SkipWhile(l => l != "[back] Diagnostic Report").Take(5));
		}

		[Fact]
		public void AfterTheCodesAreClearedTheReportAndTheFreezeFrameSayNoFrameIsStored()
		{
			this.adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Diagnostics");
			Host.Execute("tap Tab 2");
			Assert.True(WaitFor(lines => lines.Contains("[row] P0301")));

			this.adapter.Car.ClearCodes();
			Host.Execute("tap Refresh");

			Assert.True(WaitFor(lines => lines.Contains("[row] No freeze frame stored")));
			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Report complete")));
			Assert.Contains("[row] Freeze Frame - No freeze frame stored", Lines());
		}

		[Fact]
		public void AReportIsStoredSharedAndAfterARestartOpenedAndDeleted()
		{
			this.adapter = OpenReport();
			string vin = this.adapter.Car.Vin;
			Host.Execute("tap Menu");
			Host.Execute("tap Store Report");
			// The export note is left out, so the share sheet shows at once.
			WelmeBex.Mobile.Applications.Preferences.ShowExportMessage.Value = false;
			Host.Execute("tap Menu");
			Host.Execute("tap Share Report");
			Assert.Matches(@"^\[share\] " + vin + @"_[-_0-9]+\.txt$", Lines()[0]);
			Host.Execute("tap Close");

			// Started again (with no adapter), the app lists the stored reports.
			Dispose();
			this.adapter = null;
			OpenReportWithoutAdapter();
			Host.Execute("tap Menu");
			Host.Execute("tap Stored Reports");
			int stored = Lines().Count(l => l.StartsWith("[row] " + vin + " "));
			Host.Execute("tap " + vin);
			Assert.Contains("[row] Freeze Frame: P0301", Lines());
			Assert.Contains("[row] Trouble Codes: P0301, P0420, P0171", Lines());
			Host.Execute("back");
			Host.Execute("delete " + vin);
			Assert.Equal(stored - 1, Lines().Count(l => l.StartsWith("[row] " + vin + " ")));
			Assert.Equal(stored - 1, Directory.GetFiles(Path.Combine(ApplicationPaths.ApplicationDataPath, "DiagnosticReports")).Length);
		}

		/// <summary>
		/// Launches the iPad app with the adapter stand-in (returned) and opens the diagnostic report, read to its end.
		/// </summary>
		private static AdapterServer OpenReport()
		{
			AdapterServer adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Diagnostics");
			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Report complete")));
			return adapter;
		}

		/// <summary>
		/// Launches the iPad app with no adapter listening and opens the diagnostic report, which stops.
		/// </summary>
		private static void OpenReportWithoutAdapter()
		{
			Environment.SetEnvironmentVariable("IOS_IDIOM", "pad");
			Host.Launch("AppDelegate");
			if (Host.Screen()[0].EndsWith("[alert] No Internet Connection"))
				Host.Execute("tap OK");
			Host.Execute("tap Diagnostics");
			Host.Execute("tap OK");
			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Stopped")));
			Host.Execute("wait 0.1");
		}

		[Fact]
		public void WithoutAnAdapterTheTestsSaySoAndTheReportStops()
		{
			OpenReportWithoutAdapter();
			Assert.Equal(7, Lines().Count(l => l.StartsWith("[row]") && l.EndsWith(" - Stopped")));
			// No report read, the menu offers none to store or share.
			Host.Execute("tap Menu");
			Assert.Equal(new[] { "[sheet] Diagnostic Report", "[action] New Report", "[action] Stored Reports", "[action] Cancel" }, Lines());
			Host.Execute("tap Cancel");

			Host.Execute("tap Vehicle Tests");
			Host.Execute("wait 0.5");
			Assert.DoesNotContain(Lines(), l => l.StartsWith("[row] Catalyst"));
			Host.Execute("tap Tab 2");
			Host.Execute("tap Read");
			StartTests.WaitForAlert("Error");
			Assert.Equal("[message] An error occurred while retrieving Oxygen Sensor Monitor Results.", Lines()[1]);
			Host.Execute("tap OK");
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.OBD2;
using WelmeBex.Tests.Start;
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
			Assert.Equal(7, Lines().Count(l => l.StartsWith("[row]") && l.EndsWith(" - Available")));

			Host.Execute("tap Menu");
			Host.Execute("tap New Report");
			Host.Execute("tap Menu");
			Host.Execute("tap Stop Report");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Stopped")));
			Assert.Contains(Lines(), l => l.EndsWith(" - Stopped"));
			Assert.Contains(Lines(), l => l.EndsWith(" - Queued"));
		}

		[Fact]
		public void WithoutAnAdapterTheTestsSaySoAndTheReportStops()
		{
			Environment.SetEnvironmentVariable("IOS_IDIOM", "pad");
			Host.Launch("AppDelegate");
			if (Host.Screen()[0].EndsWith("[alert] No Internet Connection"))
				Host.Execute("tap OK");

			Host.Execute("tap Vehicle Tests");
			Host.Execute("wait 0.5");
			Assert.DoesNotContain(Lines(), l => l.StartsWith("[row] Catalyst"));
			Host.Execute("tap Tab 2");
			Host.Execute("tap Read");
			StartTests.WaitForAlert("Error");
			Assert.Equal("[message] An error occurred while retrieving Oxygen Sensor Monitor Results.", Lines()[1]);
			Host.Execute("tap OK");

			Host.Execute("tap Diagnostics");
			Host.Execute("tap OK");
			Host.Execute("tap Tab 4");
			Assert.True(WaitFor(lines => lines.Contains("[footer] Stopped")));
			Assert.Equal(7, Lines().Count(l => l.StartsWith("[row]") && l.EndsWith(" - Stopped")));
		}
	}
}

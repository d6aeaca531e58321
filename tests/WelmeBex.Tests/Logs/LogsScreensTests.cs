using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// The screens of the iPad menu's Vehicle Info, Trip Meter and Data Logs rows, opened on the host with the
	/// app connected to the adapter stand-in.
	/// </summary>
	[Collection("Host")]
	public class LogsScreensTests : IDisposable
	{
		private AdapterServer adapter;

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Launches the app connected to a fresh adapter stand-in.
		/// </summary>
		private void LaunchConnected()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
		}

		/// <summary>
		/// Pushes the screen as the iPad menu opens it, then runs the queued work until a row matches; the line, or
		/// null after 10 seconds.
		/// </summary>
		internal static string OpenUntil(UIViewController screen, string rowPattern)
		{
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(screen, true);
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed < TimeSpan.FromSeconds(10))
			{
				string row = Host.Screen().FirstOrDefault(l => Regex.IsMatch(l, @"^\d+\. \[row\] " + rowPattern + "$"));
				if (row != null)
					return row;
				Host.Execute("wait 0.2");
			}
			return null;
		}

		[Fact]
		public void VehicleInformationShowsTheVinAndCalibrationIdsOfTheCar()
		{
			this.LaunchConnected();

			string vin = OpenUntil(new VehicleInformationView(), "VIN - .*");
			Host.Execute("wait 0.2");
			string[] screen = Host.Screen().ToArray();
			Assert.EndsWith("VIN - " + this.adapter.Car.Vin, vin);
			Assert.Contains(screen, l => Regex.IsMatch(l, @"\[row\] Calibration ID - [\w-]+"));
			// The car stand-in gives no calibration verification numbers (09 06 answers NO DATA): the row is empty.
			Assert.Contains(screen, l => l.EndsWith("[row] Calibration Verification #"));
		}
	
		[Fact]
		public void VehicleInformationWithoutAConnectionSaysItCouldNotRead()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();

			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new VehicleInformationView(), true);
			Stopwatch watch = Stopwatch.StartNew();
			while (!Host.Screen().Any(l => l.Contains("Error encountered while trying to read vehicle information")) && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.2");

			Assert.Contains(Host.Screen(), l => l.Contains("Error encountered while trying to read vehicle information"));
			Host.Execute("tap OK");
			Assert.DoesNotContain(Host.Screen(), l => l.Contains("[row] VIN"));
		}

		private static double Number(string row)
		{
			return double.Parse(Regex.Match(row, @" - ([0-9.]+) ").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void TripMeterCountsTheDistanceFuelAndTimeOfTheTripUntilReset()
		{
			this.LaunchConnected();
			// 35 seconds into the drive the car is speeding up.
			this.adapter.Car.Advance(TimeSpan.FromSeconds(35));

			string distance = OpenUntil(new TripMeterView(), @"Trip Meter - 0\.0[1-9] km");
			Assert.NotNull(distance);
			Assert.Contains(Host.Screen(), l => Regex.IsMatch(l, @"\[row\] Barrel Meter - [0-9.]+ l$"));
			Assert.Contains(Host.Screen(), l => l.EndsWith("[header] Trip"));
			string time = Host.Screen().First(l => l.Contains("[row] Trip Time - "));

			Host.Execute("wait 2");
			string later = Host.Screen().First(l => l.Contains("[row] Trip Meter - "));
			Assert.True(Number(later) > Number(distance), later);
			Assert.True(Number(Host.Screen().First(l => l.Contains("[row] Trip Time - "))) > Number(time));

			Host.Execute("tap Reset Trip Meter");
			Host.Execute("tap Yes");
			string reset = Host.Screen().First(l => l.Contains("[row] Trip Meter - "));
			Assert.True(Number(reset) < Number(later), reset);
			// The reset is of the distance and fuel: the trip time goes on.
			Assert.True(Number(Host.Screen().First(l => l.Contains("[row] Trip Time - "))) > Number(time));
		}
	}
}

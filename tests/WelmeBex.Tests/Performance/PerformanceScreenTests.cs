using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.Performance
{
	/// <summary>
	/// The performance screen (the iPad menu's Performance row) connected to the adapter stand-in: its gauges on the
	/// car's values, the quarter-mile run and its results page, the delta-speed timer it leads to, and its warning.
	/// </summary>
	[Collection("Host")]
	public class PerformanceScreenTests : IDisposable
	{
		private AdapterServer adapter;

		public void Dispose()
		{
			IOSSettings.QuarterMileTimer.Stop();
			ScanTool.Instance.Disconnect();
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			this.adapter.Dispose();
		}

		/// <summary>
		/// The number a gauge's line of the screen shows, e.g. 224 for "[view] Torque 224 lb-ft".
		/// </summary>
		private static double gauge(System.Collections.Generic.IReadOnlyList<string> screen, string caption)
		{
			return double.Parse(Regex.Match(screen.First(l => l.Contains("[view] " + caption + " ")), caption + @" (\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
		}

		[Fact]
		public void ThePerformanceRowShowsTheSpeedRpmHorsepowerAndTorqueOfTheCarAsItRuns()
		{
			this.adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Performance");
			this.adapter.Car.DriveRun(8);

			// At full throttle the engine gives 95 % of its 320 Nm reference torque (224 lb-ft); its power is that
			// torque times its speed.
			Assert.True(PerformanceTests.WaitFor(@"\[view\] Torque 224 lb-ft"));
			Assert.True(PerformanceTests.WaitFor(@"\[view\] Speed [1-9]\d*mph .*"));
			// The gauges smooth their values, so the power follows the engine's speed a little behind: the two agree
			// once that speed holds still.
			Stopwatch watch = Stopwatch.StartNew();
			Func<bool> agree = () =>
			{
				var screen = Host.Screen();
				double expected = 304 * 0.7375621 * gauge(screen, "Engine RPM") / 5252.1;
				return Math.Abs(gauge(screen, "Horsepower") - expected) < 1.5;
			};
			while (!agree() && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.1");
			Assert.True(agree(), string.Join(" ", Host.Screen().Where(l => l.Contains("[view]"))));
		}

		[Fact]
		public void AQuarterMileRunStartedFromThePerformanceScreenShowsOnItsResultsPage()
		{
			this.adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Performance");
			Host.Execute("tap Start Run");
			Assert.True(PerformanceTests.WaitFor(@"\[label\] Ready: start the run from standstill"));
			this.adapter.Car.DriveRun(1.5);
			Assert.True(PerformanceTests.WaitFor(@"\[button\] Extra Speed Results"));

			Host.Execute("tap Extra Speed Results");
			Assert.NotNull(StartTests.Line(@"\[label\] Quarter Mile Details"));
			double[] times = new[] { "60 ft", "330 ft", "660 ft", "1320 ft" }.Select(line => double.Parse(PerformanceTests.After(line), CultureInfo.CurrentCulture)).ToArray();
			Assert.True(times[0] > 0 && times.Zip(times.Skip(1), (a, b) => a < b).All(less => less), string.Join(" ", times));
			Assert.Matches(@"^1\d\d\.\d mph$", PerformanceTests.After(PerformanceTests.After("1320 ft")));
			Host.Execute("back");
			Assert.NotNull(StartTests.Line(@"\[button\] 0\.25 mi"));
		}

		[Fact]
		public void TheQuarterMileSpeedsOfARunShowInKmhWhenTheUnitsGoToMetricAndInMphAgainAfter()
		{
			this.adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Performance");
			Host.Execute("tap Start Run");
			Assert.True(PerformanceTests.WaitFor(@"\[label\] Ready: start the run from standstill"));
			this.adapter.Car.DriveRun(1.5);
			Assert.True(PerformanceTests.WaitFor(@"\[label\] Stopped"));
			Func<string> speed330 = () => PerformanceTests.After(PerformanceTests.After("330 ft"));
			string mph = speed330();
			Assert.Matches(@"^\d+\.\d mph$", mph);

			string metric;
			try
			{
				WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem = UnitSystem.Metric;
				metric = speed330();
			}
			finally
			{
				WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem = UnitSystem.Standard;
			}

			// The speed recorded in mph shows in km/h (1.609344 km to the mile), and in mph again.
			Assert.Equal((double.Parse(mph.Replace(" mph", string.Empty), CultureInfo.CurrentCulture) * 1.609344).ToString("0.0", CultureInfo.CurrentCulture) + " km/h", metric);
			Assert.Equal(mph, speed330());
		}

		[Fact]
		public void TheDeltaSpeedTimerOfThePerformanceScreenKeepsTheLastAndTheFastestRun()
		{
			this.adapter = StartTests.LaunchPadConnected();
			Host.Execute("tap Performance");
			// During a quarter-mile run the "1/4 mi" button leads to the delta-speed timer.
			Host.Execute("tap Start Run");
			Host.Execute("tap 0.25 mi");
			// The fastest time is kept across runs of the app: an earlier one may hold it (0.00: none yet).
			double before = double.Parse(PerformanceTests.After("Fastest Time:"), CultureInfo.CurrentCulture);
			double[] last = new double[2];
			double[] fastest = new double[2];
			double[] zeroTo100 = { 2, 4 };
			for (int run = 0; run < 2; run++)
			{
				Host.Execute("tap Start Run");
				Assert.True(PerformanceTests.WaitFor(@"\[label\] Ready: start the run from standstill"));
				this.adapter.Car.DriveRun(zeroTo100[run]);
				Assert.True(PerformanceTests.WaitFor(@"\[label\] Stopped"));
				Host.Execute("tap Stop");
				last[run] = double.Parse(PerformanceTests.After("Current Speed:"), CultureInfo.CurrentCulture);
				fastest[run] = double.Parse(PerformanceTests.After("60"), CultureInfo.CurrentCulture);
			}

			Assert.True(last[1] > last[0], last[0] + " " + last[1]);
			Assert.Equal(before == 0 ? last[0] : Math.Min(before, last[0]), fastest[0]);
			Assert.Equal(fastest[0], fastest[1]);
			Host.Execute("tap 1/4 Mile");
			Assert.NotNull(StartTests.Line(@"\[label\] 1320 ft"));
		}

		[Fact]
		public void ThePerformanceWarningNotShownAgainStaysHiddenAfterARestart()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Environment.SetEnvironmentVariable("IOS_IDIOM", "pad");
			string warning = @"\[label\] Time runs only where it is safe and legal: on a closed course, never on public roads\.";
			for (int launch = 0; launch < 2; launch++)
			{
				Host.Launch("AppDelegate");
				if (Host.Screen()[0].EndsWith("[alert] No Internet Connection"))
					Host.Execute("tap OK");
				Host.Execute("tap Performance");
				// The warning comes as the connection is made while the screen shows (over the connection's messages).
				Host.Execute("tap images/connection.png");
				Assert.True(StartTests.WaitForUpAndRunning());
				Stopwatch watch = Stopwatch.StartNew();
				while (StartTests.Line(warning) == null && watch.Elapsed < TimeSpan.FromSeconds(3))
					Host.Execute(Host.Screen().Any(l => l.EndsWith("[action] Not Now")) ? "tap Not Now" : "wait 0.1");
				if (launch == 1)
					break;
				Assert.NotNull(StartTests.Line(warning));
				Host.Execute("tap " + StartTests.Line(@"\[switch\] off").Split('.')[0]);
				Host.Execute("tap Done");
				StartTests.CloseVehicleSheets();
				ScanTool.Instance.Disconnect();
				Host.Reset();
			}
			Assert.Null(StartTests.Line(warning));
		}
	}
}

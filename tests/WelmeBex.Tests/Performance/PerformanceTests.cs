using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CoreGraphics;
using CoreMotion;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;
using Xunit;

namespace WelmeBex.Tests.Performance
{
	/// <summary>
	/// The performance panels on the host, as the performance screen shows them, connected to the adapter stand-in
	/// whose car drives runs from standstill: the quarter-mile panel and its results page, the delta-speed panel; and
	/// the zeroing of the motion sensors.
	/// </summary>
	[Collection("Host")]
	public class PerformanceTests : IDisposable
	{
		private readonly AdapterServer adapter = AdapterServer.Start(0);

		public PerformanceTests()
		{
			StartTests.PointAt(this.adapter.Port);
		}

		public void Dispose()
		{
			IOSSettings.QuarterMileTimer.Stop();
			ScanTool.Instance.Disconnect();
			Host.Reset();
			this.adapter.Dispose();
		}

		/// <summary>
		/// Launches the app connected to the adapter and shows the panel on a screen of its own.
		/// </summary>
		private static UINavigationController Show(Func<UINavigationController, UIView> panel)
		{
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			UIViewController screen = new UIViewController();
			screen.View.AddSubview(panel(navigation));
			navigation.PushViewController(screen, false);
			Host.RunPending();
			return navigation;
		}

		/// <summary>
		/// Runs the host's queued work until a line matches; false after 30 seconds.
		/// </summary>
		internal static bool WaitFor(string pattern)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (StartTests.Line(pattern) == null && watch.Elapsed < TimeSpan.FromSeconds(30))
				Host.Execute("wait 0.2");
			return StartTests.Line(pattern) != null;
		}

		/// <summary>
		/// The text of the line after the one whose text is given.
		/// </summary>
		internal static string After(string text)
		{
			string[] screen = Host.Screen().Select(l => Regex.Replace(l, @"^\d+\. \[\w+\] ", string.Empty)).ToArray();
			return screen[Array.IndexOf(screen, text) + 1];
		}

		[Fact]
		public void AQuarterMileRunRecordsItsLinesAndTheResultsPageShowsThem()
		{
			Show(navigation =>
			{
				QuarterMileMainView panel = new QuarterMileMainView(new CGRect(0, 0, 400, 600));
				panel.ShowResults += (sender, e) => navigation.PushViewController(new UIViewController { View = new QuarterMileResultsViewController().CreateResultsView() }, false);
				return panel;
			});
			Assert.Equal("0", After("60 ft"));
			Assert.NotNull(StartTests.Line(@"\[button\] Results \(disabled\)"));

			Host.Execute("tap Start Run");
			Assert.True(WaitFor(@"\[label\] Ready: start the run from standstill"));
			this.adapter.Car.DriveRun(1.5);
			Assert.True(WaitFor(@"\[button\] Extra Speed Results"));

			// Each line is reached later than the one before, faster; the 1320 ft speed is on the results page.
			double[] times = new[] { "60 ft", "330 ft", "660 ft", "1320 ft" }.Select(line => double.Parse(After(line))).ToArray();
			Assert.True(times[0] > 0 && times.Zip(times.Skip(1), (a, b) => a < b).All(less => less), string.Join(" ", times));
			double[] speeds = new[] { "330 ft", "660 ft" }.Select(line => double.Parse(Host.Screen().Select(l => Regex.Replace(l, @"^\d+\. \[\w+\] ", string.Empty)).SkipWhile(t => t != line).ElementAt(2).Replace(" mph", string.Empty))).ToArray();
			Assert.True(speeds[0] > 0 && speeds[1] > speeds[0]);

			QuarterMileResults results = ResultsHistoryManager.Instance.LatestPerformanceResult;
			Host.Execute("tap Extra Speed Results");
			Assert.Equal("2. [label] " + results.DateCompletedString, Host.Screen()[1]);
			Assert.Equal(times[3].ToString("0.000"), After("1320 ft"));
			Assert.Matches(@"^1\d\d\.\d mph$", Host.Screen().Select(l => Regex.Replace(l, @"^\d+\. \[\w+\] ", string.Empty)).SkipWhile(t => t != "1320 ft").ElementAt(2));
			Assert.Equal(results.Speeds[QuarterMileSpeed.Fifty].TimeString, After("0-50 mph"));
			Assert.Equal(results.ToCsvLine(), File.ReadLines(ResultsHistoryManager.PerformanceResultsFilePath).Last());
		}

		[Fact]
		public void TheDeltaSpeedTimerTimesARunFromSpeedAToSpeedBAndKeepsTheLastAndTheFastest()
		{
			Show(navigation => new DeltaSpeedView(new CGRect(0, 0, 400, 600), navigation));
			Assert.Equal("0-60 mph", After("Times"));

			double[] last = new double[2];
			double[] fastest = new double[2];
			double[] zeroTo100 = { 2, 4 };
			int accelTimes = OBDSession.UnitOfWork.AccelRepository.GetAccelTimes().Count;
			for (int run = 0; run < 2; run++)
			{
				Host.Execute("tap Start Run");
				Assert.True(WaitFor(@"\[label\] Ready: start the run from standstill"));
				this.adapter.Car.DriveRun(zeroTo100[run]);
				Assert.True(WaitFor(@"\[label\] Stopped"));
				Host.Execute("tap Stop");
				last[run] = double.Parse(After("Current Speed:"));
				fastest[run] = double.Parse(After("60"));
			}

			// A car reaching 100 km/h in 2 s (4 s) reaches 60 mph (96.6 km/h) in about 1.9 s (3.8 s); the faster run stays the fastest.
			Assert.InRange(last[0], 1.5, 3);
			Assert.InRange(last[1], 3.3, 5);
			Assert.Equal(last[0], fastest[0]);
			Assert.Equal(last[0], fastest[1]);
			Assert.Equal(last[1], OBDSession.RecordedTimes.GetRecord(DeltaSpeedTimer.LastTimeName).SecondsRecorded, 2);
			// Each run, the second after a stop too, is kept among the acceleration times.
			Assert.Equal(accelTimes + 2, OBDSession.UnitOfWork.AccelRepository.GetAccelTimes().Count);
		}

		[Fact]
		public void TheDeltaSpeedEndSpeedGoesBackToMphWhenTheUnitsGoBackToStandard()
		{
			Show(navigation => new DeltaSpeedView(new CGRect(0, 0, 400, 600), navigation));
			Host.Execute("tap Start Run");
			Host.Execute("tap Stop");
			Assert.NotNull(StartTests.Line(@"\[label\] 60"));

			// 60 mph shows as 96.56 km/h, and as 60 mph again.
			WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem = UnitSystem.Metric;
			string metric = StartTests.Line(@"\[label\] 96\.56");
			WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem = UnitSystem.Standard;
			Assert.NotNull(metric);
			Assert.NotNull(StartTests.Line(@"\[label\] 60"));
		}

		[Fact]
		public void TheDeltaSpeedPanelKeepsAFastestTimeStoredWithoutALastTime()
		{
			// The times of a new start of the app, but for a fastest time.
			((System.Collections.Generic.List<RecordedTime>)typeof(RecordedTimes).GetField("times", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(OBDSession.RecordedTimes)).Clear();
			OBDSession.RecordedTimes.UpdateTime(RecordedTime.FromDisplayName("DeltaFastestTime", 9.5));

			Show(navigation => new DeltaSpeedView(new CGRect(0, 0, 400, 600), navigation));
			Assert.Equal("9.50", After("Fastest Time:"));
			Assert.Equal(9.5, OBDSession.RecordedTimes.GetRecord("DeltaFastestTime").SecondsRecorded);
		}

		private sealed class SensorReader : IReadSensors
		{
			public SensorReader(SensorMeasuringDevice sensor)
			{
				this.RequiredSensors = new[] { sensor };
			}

			public event EventHandler RequiredSensorsChanged;

			public SensorMeasuringDevice[] RequiredSensors { get; }
		}

		[Fact]
		public void ASecondSensorReaderKeepsTheSensorsAnEarlierReaderNeedsRunning()
		{
			SensorManager.Instance.RegisterSensorReader(new SensorReader(SensorMeasuringDevice.Gyroscope));
			SensorManager.Instance.RegisterSensorReader(new SensorReader(SensorMeasuringDevice.Accelerometer));

			var motion = (CMMotionManager)typeof(SensorManager).GetField("motionManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(SensorManager.Instance);
			Assert.True(motion.GyroActive);
			Assert.True(motion.AccelerometerActive);
		}

		[Fact]
		public void ZeroingTheMotionSensorsTakesTheRollAndPitchOfTheGravityRead()
		{
			Settings.BlueDriver.AttitudeSensorZero = new VectorData();
			SensorManager.Instance.RegisterSensorReader(new SensorReader(SensorMeasuringDevice.AccelerometerWithGravity));
			// Tilted 30 degrees about the y axis: gravity along -z and -x.
			CMMotionManager.Feed("-0.5 0 -0.8660254 0 0 0 0 0 0");
			Stopwatch watch = Stopwatch.StartNew();
			while (Settings.BlueDriver.AttitudeSensorZero.X == 0 && watch.Elapsed < TimeSpan.FromSeconds(5))
			{
				SensorManager.Instance.ZeroSensors();
				System.Threading.Thread.Sleep(50);
			}

			VectorData zero = Settings.BlueDriver.AttitudeSensorZero;
			Assert.Equal(-Math.PI / 6, zero.X, 6);
			Assert.Equal(0, zero.Y, 6);
			Assert.Equal(0, zero.Z);
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ObdAdapter;
using UIKit;
using UserNotifications;
using WatchKit;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.Watch
{
	/// <summary>
	/// The watch extension's screens as watchOS shows them (WKExtension.Launch, with its storyboard), beside the
	/// phone app that answers their requests through the watch session.
	/// </summary>
	[Collection("Host")]
	public class WatchTests : IDisposable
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
		/// Launches the phone app, connected to an adapter stand-in unless told otherwise, then the watch extension;
		/// checks the watch's main menu.
		/// </summary>
		private void Launch(bool connected = true)
		{
			if (connected)
			{
				this.adapter = AdapterServer.Start(0);
				StartTests.PointAt(this.adapter.Port);
			}
			else
				StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			if (connected)
				Assert.True(StartTests.WaitForUpAndRunning());
			else
				StartTests.CloseConnectionFailure();
			StartTests.CloseVehicleSheets();

			GC.KeepAlive(typeof(DorsaRio.WatchAppExtension.ExtensionDelegate));
			WKExtension.Launch("ExtensionDelegate", "Interface");
			Assert.Equal(new[] { "1. [button] Parked location", "2. [button] Parking meter", "3. [button] Trip stats", "4. [button] Vehicle health" }, Host.Screen());
		}

		/// <summary>
		/// Runs the queued work until a line of the screen matches; the line's text (after its kind), or null after 15 seconds.
		/// </summary>
		private static string WaitFor(string pattern)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed < TimeSpan.FromSeconds(15))
			{
				string line = StartTests.Line(pattern);
				if (line != null)
					return line.Substring(line.IndexOf(']') + 2);
				Host.Execute("wait 0.1");
			}
			return null;
		}

		[Fact]
		public void VehicleHealthShowsTheTroubleCodesThePhoneReadsOrWhyItCannot()
		{
			this.Launch();
			TroubleCode[] codes = ScanTool.Instance.ReadTroubleCodes(ReadCodeOptions.Default).GetAllExistingCodes();

			Host.Execute("tap Vehicle health");
			Assert.Equal("3. [label] Reading the trouble codes", Host.Screen()[2]);
			Assert.NotNull(WaitFor(@"\[title\] Trouble codes"));
			string[] screen = Host.Screen().ToArray();
			Assert.Equal("3. [label] " + this.adapter.Car.Vin, screen[2]);
			// Each code once, those keeping the lamp on first.
			Assert.Equal(codes.Select(c => c.Code).Distinct().OrderBy(c => c), screen[4].Substring("5. [label] ".Length).Split(", ").OrderBy(c => c));
			Assert.StartsWith("5. [label] " + codes.First(c => c.WarningLightIlluminates).Code, screen[4]);

			ScanTool.Instance.Disconnect();
			Host.Execute("back");
			Host.Execute("back");
			Host.Execute("tap Vehicle health");
			Assert.Equal("The vehicle is not connected, or did not answer.", WaitFor(@"\[label\] The vehicle .*"));
		}

		[Fact]
		public void ParkedLocationShowsWhereTheNewestTripEndedAndZoomsAroundItOrSaysThereIsNone()
		{
			this.Launch();
			string trips = Path.Combine(ApplicationPaths.ApplicationDataPath, "Trips", this.adapter.Car.Vin + ".csv");
			Directory.CreateDirectory(Path.GetDirectoryName(trips));
			File.Delete(trips);
			Host.Execute("tap Parked location");
			Assert.Equal("No data available", WaitFor(@"\[label\] No data.*"));
			Host.Execute("tap +");
			Assert.NotNull(StartTests.Line(@"\[view\] map"));

			// The phone, no longer connected, answers with the vehicle it was connected to last.
			File.WriteAllLines(trips, new[] { "2026-04-30 18:00,48.0,11.4,48.05,11.45", "2026-05-01 08:30,48.1,11.5,48.101,11.5015" });
			ScanTool.Instance.Disconnect();
			Host.Execute("back");
			Host.Execute("tap Parked location");
			Assert.Equal("map: red pin 48.10100,11.50150, region 48.10100,11.50150 span 0.01000x0.01000", WaitFor(@"\[view\] map: .*"));
			Assert.Equal(new DateTime(2026, 5, 1, 8, 30, 0).ToString("f"), Host.Screen()[2].Substring("3. [label] ".Length));
			Assert.Equal("4. [label] " + this.adapter.Car.Vin, Host.Screen()[3]);
			Host.Execute("tap +");
			Assert.NotNull(StartTests.Line(@"\[view\] map: .* span 0\.00500x0\.00500"));
			Host.Execute("tap -");
			Host.Execute("tap -");
			Assert.NotNull(StartTests.Line(@"\[view\] map: .* span 0\.02000x0\.02000"));
		}

		[Fact]
		public void TripStatsSayThereAreNoneWithoutAVehicle()
		{
			this.Launch(false);
			Host.Execute("tap Trip stats");
			Assert.Equal("No data available", WaitFor(@"\[label\] No data.*"));
		}

		[Fact]
		public void TripStatsShowThePhonesTripMeters()
		{
			this.Launch();
			// The vehicle's trip meters count the live values they are given (as the phone's polling gives them):
			// 36 km/h, 10 g/s of air and the engine turning, from 4 seconds ago.
			DateTime start = DateTime.Now.AddSeconds(-4);
			foreach (TripMeter meter in Vehicle.SelectedVehicle.AvailableLoggableItems.OfType<TripMeter>())
			{
				meter.Reset();
				meter.Sample(PID.Find(0x0D).Name, 36, start);
				meter.Sample(PID.Find(0x10).Name, 10, start);
				meter.Sample(PID.Find(0x0C).Name, 800, start);
			}
			Host.Execute("tap Trip stats");
			string distance = WaitFor(@"\[label\] [0-9.]+ km");
			string[] screen = Host.Screen().ToArray();
			Assert.NotNull(distance);
			Assert.Matches(@"^\d+:\d\d(:\d\d)?", screen[3].Substring("4. [label] ".Length));
			Assert.Matches(@"^6\. \[label\] \d+:\d\d:\d\d$", screen[5]);
			Assert.Matches(@"^10\. \[label\] 3\d[.,]\d km/h$", screen[9]);
			Assert.Matches(@"^12\. \[label\] [0-9.]+ l$", screen[11]);
			Assert.Matches(@"^14\. \[label\] [0-9.]+ km/l$", screen[13]);
		}

		[Fact]
		public void ParkingMeterCountsDownOnceSetAndAfreshOnceResetWithAReminder()
		{
			this.Launch(false);
			Host.Execute("tap Parking meter");
			Assert.DoesNotContain(Host.Screen(), l => l.Contains("timer"));
			Host.Execute("tap Nachfüllen");
			Assert.Matches("^(20:0[01]|19:59)$", WaitFor(@"\[view\] timer .*").Substring("timer ".Length));
			Host.Execute("wait 2.2");
			Assert.Matches("^19:5[6-8]$", WaitFor(@"\[view\] timer .*").Substring("timer ".Length));

			Host.Execute("tap Nachfüllen");
			Assert.Matches("^(20:0[01]|19:59)$", WaitFor(@"\[view\] timer (20:0.|19:59)").Substring("timer ".Length));
			// Each refill schedules the reminder for 20 minutes on.
			UNNotificationRequest[] pending = null;
			UNUserNotificationCenter.Current.GetPendingNotificationRequests(requests => pending = requests);
			Assert.Equal(2, pending.Count(r => r.Content.Title == "Parkuhr" && ((UNTimeIntervalNotificationTrigger)r.Trigger).TimeInterval > 1190));
		}

		[Fact]
		public void TheParkingMeterReminderHasAnAlertText()
		{
			this.Launch(false);
			Host.Execute("tap Parking meter");
			Host.Execute("tap Nachfüllen");

			UNNotificationRequest[] pending = null;
			UNUserNotificationCenter.Current.GetPendingNotificationRequests(requests => pending = requests);
			UNNotificationRequest reminder = Assert.Single(pending, r => r.Content.Title == "Parkuhr");
			Assert.False(string.IsNullOrEmpty(reminder.Content.Body));
		}

		[Fact]
		public void TheTimeKeypadBuildsUpToSixDigitsWithTheirHalfOfTheDay()
		{
			this.Launch(false);
			// The local time zone is one where it is now 9 in the morning (Etc/GMT-N is N hours east of UTC).
			string zone = Environment.GetEnvironmentVariable("TZ");
			int east = (9 - DateTime.UtcNow.Hour + 24) % 24;
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (east > 14 ? "+" + (24 - east) : "-" + east));
			TimeZoneInfo.ClearCachedData();
			try
			{
				Host.Execute("tap Parking meter");
				Host.Execute("tap Set time");
				Assert.Equal("1. [title] Set time", Host.Screen()[0]);
				Host.Execute("tap 4");
				Assert.Equal("3. [label] 1 a.m.", Host.Screen()[2]);
				// The keys are lines 4 to 13 (1 to 9, then 0); a seventh digit is refused.
				foreach (int line in new[] { 5, 6, 13, 7, 8, 9 })
					Host.Execute("tap " + line);
				Assert.Equal("3. [label] 123045 a.m.", Host.Screen()[2]);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}
	}
}

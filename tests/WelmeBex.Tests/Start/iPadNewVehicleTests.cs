/*
 * Exercises the alert the iPad split view shows when the scan tool connects again. Reconnect
 * launches against the class's AdapterServer and pushes MainViewControlleriPad. It then
 * disconnects, begins a new connection and runs queued work, tapping Not Now on any registration
 * prompt, until the Scan Tool Connection alert is on top or 5 seconds pass. Each test saves its
 * preferences before calling Reconnect, and Dispose sets them back to null so the next test starts
 * without them.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Start
{
	/// <summary>
	/// The iPad's message as the vehicle connected last time connects again: the auto-detect preference, unless
	/// enhanced parameters are saved for the vehicle's reports.
	/// </summary>
	[Collection("Host")]
	public class iPadNewVehicleTests : IDisposable
	{
		private readonly AdapterServer adapter = AdapterServer.Start(0);

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			PreferenceStore.Shared.Set<string>("General.AutoDetect", null);
			// The key combines the adapter car's VIN and 7E8, and must match the key the second
			// test saves.
			PreferenceStore.Shared.Set<string>("Reporting." + this.adapter.Car.Vin + ".7E8.Enhanced", null);
			this.adapter.Dispose();
		}

		/// <summary>
		/// Connects again with the iPad's split view on screen; the message it shows.
		/// </summary>
		private System.Collections.Generic.IReadOnlyList<string> Reconnect()
		{
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new MainViewControlleriPad(), false);
			Host.RunPending();
			if (Host.Screen()[0].EndsWith("[alert] No Internet Connection"))
				Host.Execute("tap OK");

			// The launch's connection has already seen this vehicle, so this second connection is
			// the reconnect whose alert is under test.
			ScanTool.Instance.Disconnect();
			ScanTool.Instance.BeginConnect(true, null, null);
			Assert.True(StartTests.WaitForUpAndRunning());
			Stopwatch watch = Stopwatch.StartNew();
			while (!Host.Screen()[0].EndsWith("[alert] Scan Tool Connection") && watch.Elapsed < TimeSpan.FromSeconds(5))
				Host.Execute(Host.Screen()[0].EndsWith("[alert] Adapter Registration") ? "tap Not Now" : "wait 0.1");
			// Returns the screen even when the alert never came, so a failing check sees the
			// screen as it was left.
			return Host.Screen();
		}

		[Fact]
		public void AlwaysAutoDetectingSaysTheStandardProtocolsAreTried()
		{
			PreferenceStore.Shared.Set("General.AutoDetect", "Always");

			var screen = this.Reconnect();

			Assert.Contains(screen, l => l.Contains("one of the standard OBD-II protocols"));
		}

		[Fact]
		public void SavedEnhancedReportingPidsShowTheVehicleInstead()
		{
			PreferenceStore.Shared.Set("General.AutoDetect", "Always");
			// Saving enhanced parameters for the VIN at 7E8 makes the alert describe the vehicle,
			// even with auto-detect set to Always.
			PreferenceStore.Shared.Set("Reporting." + this.adapter.Car.Vin + ".7E8.Enhanced", "Oil life");

			var screen = this.Reconnect();

			Assert.DoesNotContain(screen, l => l.Contains("standard OBD-II protocols"));
			Assert.Contains(screen, l => l.Contains("VIN: " + this.adapter.Car.Vin));
			Assert.Contains(screen, l => l.Contains("View the Contents menu to switch vehicles."));
		}
	}
}

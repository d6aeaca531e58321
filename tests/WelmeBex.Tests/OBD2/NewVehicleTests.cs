/*
 * Checks that the vehicle a connection finds decides which parameters the live-data polling asks
 * for and which ECU is asked for data. PollOneFrame hooks the shared data object's response and
 * frame events, waits for frames, then unhooks, so no handler outlives a call. Sent reads the PIDs
 * currently marked as sent. The first test connects twice in a row, so the second vehicle's set
 * must replace the first's. The class shares the "Host" collection, so it runs one test at a time
 * with the other host tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.LiveData;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.OBD2
{
	/// <summary>
	/// What follows the vehicle that connects: the parameters the live-data polling asks for, and the ECU the app
	/// asks for the vehicle's data.
	/// </summary>
	[Collection("Host")]
	public class NewVehicleTests : ScanToolTestBase, IDisposable
	{
		/// <summary>
		/// Polls the live data until a frame of the connection now up has ended; the parameters whose values came.
		/// </summary>
		private static HashSet<string> PollOneFrame()
		{
			HashSet<string> values = new HashSet<string>();
			int frames = 0;
			// Responses can arrive on another thread, so adds are locked; duplicate keys collapse
			// in the set.
			EventHandler<PIDResponseEventArgs> value = (sender, e) => { lock (values) values.Add(e.Key); };
			EventHandler<PIDFrameCompletedEventArgs> frame = (sender, e) => Interlocked.Increment(ref frames);
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += value;
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted += frame;
			Stopwatch watch = Stopwatch.StartNew();
			// Two frame completions are awaited so that at least one whole frame falls after the
			// handlers were hooked. After Patience the loop gives up and returns whatever arrived.
			while (Volatile.Read(ref frames) < 2 && watch.Elapsed < Patience)
				Thread.Sleep(50);
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= value;
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= frame;
			// The "Connection" key is dropped so only parameter keys are compared; Remove does
			// nothing if it is absent.
			values.Remove("Connection");
			return values;
		}

		private static IEnumerable<int> Sent()
		{
			return LoggableItem.AllPIDs.Where(pid => pid.IsSent).Select(pid => pid.Number);
		}

		[Fact]
		public void ANewVehicleChangesWhichPidsThePollingAsksFor()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				PointAt(server.Port);
				Assert.Null(Connect());
				HashSet<string> values = PollOneFrame();

				// Assert.Equal compares sequences in order, so the expected PIDs are the car's
				// supported ones that PID.Find knows, sorted ascending.
				Assert.Equal(server.Car.SupportedPids.Where(n => PID.Find(n) != null).OrderBy(n => n), Sent());
				Assert.Contains("Engine speed", values);
				Assert.Contains("Fuel tank level input", values);
			}

			using (ScriptedAdapter adapter = new ScriptedAdapter(SupportedPidsTests.TwoEcuCar()))
			{
				PointAt(adapter.Port);
				Assert.Null(Connect());
				HashSet<string> values = PollOneFrame();

				// This car gets three PIDs asked for, yet only engine speed values arrive in the
				// polled frames.
				Assert.Equal(new[] { 0x0C, 0x0D, 0x2F }, Sent());
				Assert.Equal(new[] { "Engine speed" }, values);
			}
		}

		[Fact]
		public void TheEcuPickedIsAskedForTheDataAndRecordedForTheVehicle()
		{
			using (ScriptedAdapter adapter = new ScriptedAdapter(SupportedPidsTests.TwoEcuCar()))
			{
				StartTests.PointAt(adapter.Port);
				Host.Launch("AppDelegate");
				Assert.True(StartTests.WaitForUpAndRunning());
				StartTests.CloseVehicleSheets();
				Assert.Equal(new[] { "ECU 7E8", "ECU 7E9" }, Vehicle.SelectedVehicle.ECUs.Select(ecu => ecu.ECU.DisplayTitle));

				EnhancedModuleSelector.ShowPopupAsk(UIApplication.SharedApplication.KeyWindow.RootViewController);
				// Running the host's queued work lets the popup reach the screen before it is
				// read.
				Host.RunPending();
				Assert.Contains(Host.Screen(), l => l.EndsWith("[alert] Select ECU Address"));
				Host.Execute("tap 7E9");

				// Picking 7E9 moves the tool, the polled PIDs, the vehicle's primary ECU, the
				// enhanced address and the last ECU's PID list to that ECU.
				Assert.Equal("7E9", Tool.SelectedEcu.ToString());
				Assert.Equal(new[] { 0x0D }, Sent());
				Assert.Equal("7E9", Vehicle.SelectedVehicle.PrimaryECU.ECU.ToString());
				Assert.Equal("7E9", new VehicleWithEnhancedSupportFlag(Vehicle.SelectedVehicle).Dpid.PhysicalModuleAddress);
				Assert.Equal(new[] { 0x0D }, Vehicle.SelectedVehicle.ECUs.Last().ECU.PIDs.Select(pid => pid.Number));
			}
		}

		/// <summary>
		/// Because this class lists IDisposable again, the interface maps to this method; it
		/// disconnects through the base before resetting the host.
		/// </summary>
		public new void Dispose()
		{
			base.Dispose();
			Host.Reset();
		}
	}
}

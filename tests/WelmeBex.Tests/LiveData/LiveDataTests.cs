/*
 * Runs the app's Live Data screen on the host, pointed either at a local adapter server or at a
 * port where nothing listens, and checks the grid rows against line patterns. Each test launches
 * the app and opens the tile through StartTests helpers. Dispose then disconnects the shared
 * ScanTool, resets the host and stops any server, so the next test in the collection starts clean.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using MonoTouch.Dialog;
using ObdAdapter;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.LiveData
{
	/// <summary>
	/// The home screen's Live Data tile: the grid of the vehicle's live values, polled while the screen shows.
	/// </summary>
	[Collection("Host")]
	public class LiveDataTests : IDisposable
	{
		private AdapterServer adapter;

		/// <summary>
		/// Runs after each test. The adapter field stays null in the test that never starts a
		/// server.
		/// </summary>
		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		private static string OpenLiveDataUntil(string rowPattern)
		{
			return StartTests.OpenTileUntil("LiveData", @"\[row\] " + rowPattern);
		}

		private static string Row(string pattern)
		{
			return StartTests.Line(@"\[row\] " + pattern);
		}

		private static string GridText(DialogViewController grid)
		{
			// Reads every element of the first section as its cell's label and detail text, the
			// same text a row shows. It reads from the controller itself, so it still works once
			// the screen has left the stack.
			return string.Join("\n", grid.Root[0].Elements.Select(e => e.GetCell(grid.TableView)).Select(c => c.TextLabel.Text + " " + c.DetailTextLabel.Text));
		}

		[Fact]
		public void LiveDataShowsTheSupportedPidsWithMovingValuesUntilBack()
		{
			this.adapter = AdapterServer.Start(0);
			// 35 seconds into the drive the car is speeding up.
			this.adapter.Car.Advance(TimeSpan.FromSeconds(35));
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();

			string rpm = OpenLiveDataUntil(@"Engine speed - \d+ rpm \(min \d+, avg \d+, max \d+\)");
			Assert.NotNull(rpm);
			string speed = Row(@"Vehicle speed - \d+ km/h .*");
			Assert.NotNull(Row("Connection - Connected"));
			// PID 51 is announced by the third support bitmap (0140).
			Assert.NotNull(Row("Fuel type - Gasoline"));

			Host.Execute("wait 2");
			Assert.NotEqual(rpm, Row(@"Engine speed - .*"));
			Assert.NotEqual(speed, Row(@"Vehicle speed - .*"));

			// Taken before going back, because afterwards the grid is no longer the last
			// controller on the navigation stack.
			DialogViewController grid = (DialogViewController)((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).ViewControllers.Last();
			Host.Execute("back");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[label] Live Data"));
			string shown = GridText(grid);
			Host.Execute("wait 1");
			// If the grid text is unchanged a second after leaving, polling stopped when the
			// screen left.
			Assert.Equal(shown, GridText(grid));
		}

		[Fact]
		public void LiveDataWithoutAConnectionSaysSo()
		{
			// Port 0 lets the system pick a free port. Stopping the listener leaves that port with
			// nothing listening, so the app's connection fails.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();

			Assert.NotNull(OpenLiveDataUntil("Connection - Not connected"));
			Host.Execute("back");
		}
	}
}

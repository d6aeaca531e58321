/*
 * Tests the Plot Control graphs on the test host: live engine and vehicle speed graphs that grow
 * while shown and stop after back, touch handling, the graph data source's point limit, the trip
 * added on Stop, and the not-connected label. Connected tests launch against a fresh adapter
 * server through LaunchConnected. Dispose disconnects, resets the host and disposes that server,
 * in that order.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using CoreLocation;
using Foundation;
using ObdAdapter;
using OxyPlot.Axes;
using UIKit;
using WelmeBex.Graphing;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.TripManagement;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// The home screen's Plot Control tile: the graphs of live values, fed while the screen shows.
	/// </summary>
	[Collection("Host")]
	public class PlotControlTests : IDisposable
	{
		/// <summary>
		/// Set only by LaunchConnected; it stays null in tests that never connect.
		/// </summary>
		private AdapterServer adapter;

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		private static string OpenPlotControlUntil(string linePattern)
		{
			return StartTests.OpenTileUntil("PlotControl", linePattern);
		}

		private static string Line(string pattern)
		{
			return StartTests.Line(pattern);
		}

		private static int Points(string line)
		{
			// Reads the count from the "(N points)" part of a graph line, e.g. "(14 points)" gives
			// 14. int.Parse throws if that part is missing.
			return int.Parse(Regex.Match(line, @"\((\d+) points\)").Groups[1].Value);
		}

		/// <summary>
		/// Launches the app connected to an adapter stand-in.
		/// </summary>
		private void LaunchConnected()
		{
			// Port 0 lets the server take a free port, which PointAt then saves for the app.
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
		}

		[Fact]
		public void PlotControlGraphsLiveValuesUntilBack()
		{
			this.LaunchConnected();

			string rpm = OpenPlotControlUntil(@"\[view\] Engine speed \(rpm\): \d+(\.\d+)? \(\d+ points\)");
			Assert.NotNull(rpm);
			Assert.NotNull(Line(@"\[view\] Vehicle speed \(km/h\): .*"));
			Assert.NotNull(Line(@"\[bar\] Stop"));

			Host.Execute("wait 1");
			string later = Line(@"\[view\] Engine speed \(rpm\): .*");
			// A second later the engine speed graph must hold more points than at first.
			Assert.True(Points(later) > Points(rpm));

			// Keeps the graph view, so its text can still be read after the screen has gone.
			UIView graph = ((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).ViewControllers.Last().View.Subviews[0];
			Host.Execute("back");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[label] Plot Control"));
			string shown = HostText(graph);
			Host.Execute("wait 1");
			// The text is unchanged a second after back, so the graph is no longer fed.
			Assert.Equal(shown, HostText(graph));
		}

		[Fact]
		public void TouchingAGraphOpensNoGraphSettings()
		{
			this.LaunchConnected();
			Assert.NotNull(OpenPlotControlUntil(@"\[bar\] Stop"));
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			WelmeBex.Mobile.Applications.Logs.GraphView graph = navigation.ViewControllers.Last().View.Subviews.OfType<WelmeBex.Mobile.Applications.Logs.GraphView>().First();

			// Touch calls with empty sets. Afterwards the top screen must still be the graphing
			// controller.
			graph.TouchesBegan(new NSSet(), new UIEvent());
			graph.TouchesMoved(new NSSet(), new UIEvent());
			graph.TouchesEnded(new NSSet(), new UIEvent());
			Host.RunPending();

			Assert.IsType<WelmeBex.Mobile.Applications.Logs.GraphingController>(navigation.ViewControllers.Last());
			// A long press comes from the graph's long-press recognizer.
			Assert.Single(graph.GestureRecognizers.OfType<UILongPressGestureRecognizer>());
		}

		[Fact]
		public void AGraphKeepsItsNewestPointsAndTheirRange()
		{
			// Builds the controller's private nested data source by reflection and gives it an
			// axis through its YAxis property.
			GraphDataSource points = (GraphDataSource)Activator.CreateInstance(typeof(WelmeBex.Mobile.Applications.Logs.GraphingController).GetNestedType("OxyGraphDataSource", System.Reflection.BindingFlags.NonPublic));
			LinearAxis axis = new LinearAxis();
			points.GetType().GetProperty("YAxis").SetValue(points, axis);

			points.AddValue(1000);
			for (int i = 0; i < 500; i++)
				points.AddValue(1);

			// One value of 1000 and then 500 ones leave 500 points, so the oldest point was
			// dropped.
			Assert.Equal(500, points.Count);
			// The highest point has left the graph, so the axis no longer reaches it.
			Assert.Equal(1, axis.Maximum);
		}

		/// <summary>
		/// The line the host prints for a view (the graph's title, series and last values).
		/// </summary>
		private static string HostText(UIView view)
		{
			// Reads the host's non-public HostText property by reflection.
			return (string)typeof(UIView).GetProperty("HostText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view);
		}

		[Fact]
		public void StoppingTheGraphsAddsTheTripFromWhereItStartedToWhereItStoppedToTheVehiclesTrips()
		{
			this.LaunchConnected();
			// The app follows the positions from here on.
			GC.KeepAlive(LocationManager.Instance);
			// Start position fed before the graphs open; the end position is fed while they show.
			CLLocationManager.Feed(48.1, 11.5);
			Host.Execute("wait 0.1");

			Assert.NotNull(OpenPlotControlUntil(@"\[bar\] Stop"));
			CLLocationManager.Feed(48.2, 11.6);
			Host.Execute("wait 0.1");
			Host.Execute("tap Stop");

			Trip trip = TripLogManager.Shared.QueryTripLog(this.adapter.Car.Vin, 1, 1).TripStatistics[0];
			Assert.Equal(new[] { 48.1, 11.5, 48.2, 11.6 }, new[] { trip.StartLocation.Latitude, trip.StartLocation.Longitude, trip.EndLocation.Latitude, trip.EndLocation.Longitude });
			// The trip's date must lie within two minutes of now.
			Assert.InRange(DateTime.Now - DateTime.Parse(trip.DateString, CultureInfo.InvariantCulture), TimeSpan.Zero, TimeSpan.FromMinutes(2));
		}

		[Fact]
		public void PlotControlWithoutAConnectionSaysSo()
		{
			// Takes a free loopback port and then stops listening, so the app's saved address has
			// nothing to connect to.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();

			// If the label never appears, the failure message is the whole screen.
			Assert.True(OpenPlotControlUntil(@"\[label\] Not connected: .*") != null, string.Join("\n", Host.Screen()));
			Assert.NotNull(Line(@"\[view\] Engine speed \(rpm\): no data"));
			Host.Execute("back");
		}
	}
}

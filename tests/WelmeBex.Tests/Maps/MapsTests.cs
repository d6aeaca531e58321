using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CoreGraphics;
using MapKit;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Locations;
using Xunit;

namespace WelmeBex.Tests.Maps
{
	/// <summary>
	/// The map screen (the iPad menu's Map row): the GPS warning, the connected vehicle's CSV logs plotted as a
	/// path coloured by a logged item, and the parked vehicle's pin.
	/// </summary>
	[Collection("Host")]
	public class MapsTests : IDisposable
	{
		private const string LastVinKey = "VehicleManager.LastVin";

		private readonly string lastVin = PreferenceStore.Shared.GetValueOrDefault<string>(LastVinKey, null);
		private AdapterServer adapter;

		/// <summary>
		/// Unless a test starts an adapter, the saved address is a port on 127.0.0.1 where nothing listens.
		/// </summary>
		public MapsTests()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
		}

		/// <summary>
		/// Leaves the map screen first, so that it stops following the connection and location events; the VIN
		/// connected last is restored.
		/// </summary>
		public void Dispose()
		{
			UINavigationController navigation = UIApplication.SharedApplication.KeyWindow?.RootViewController as UINavigationController;
			if (navigation != null)
				navigation.PopToRootViewController(false);
			ScanTool.Instance.Disconnect();
			Host.Reset();
			PreferenceStore.Shared.Set(LastVinKey, this.lastVin);
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Launches the app connected to an adapter stand-in; the VIN of its vehicle.
		/// </summary>
		private string LaunchConnected()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			return ScanTool.Instance.ConnectionDetails.Vin;
		}

		/// <summary>
		/// Opens the map screen as the iPad menu does and taps OK on the GPS warnings; the screen.
		/// </summary>
		private static MapsOverlayView OpenMap()
		{
			MapsOverlayView map = new MapsOverlayView();
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigation.InvokeOnMainThread(() => navigation.PushViewController(map, true));
			Host.Execute("wait 0.2");
			while (Host.Screen()[0].EndsWith("[alert] GPS Coordinates Not Logged"))
				Host.Execute("tap OK");
			return map;
		}

		private static string WriteFile(string folder, string name, params string[] lines)
		{
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, name);
			File.WriteAllLines(path, lines);
			return path;
		}

		private static void WaitFor(string firstLine)
		{
			for (int i = 0; i < 50 && Host.Screen()[0] != firstLine; i++)
				Host.Execute("wait 0.1");
		}

		private static MKMapView MapView(MapsOverlayView map)
		{
			return map.View.Subviews.OfType<MKMapView>().Single();
		}

		[Fact]
		public void OpeningTheMapWithoutAVehicleWarnsThatNoGpsIsLoggedAndThatThereAreNoLogs()
		{
			PreferenceStore.Shared.Set<string>(LastVinKey, null);
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			OpenMap();

			Assert.Equal("1. [message] No logs are available for this vehicle.", Host.Screen()[0]);
			Host.Execute("tap OK");
			Assert.Equal(new[] { "1. [title] Map", "2. [bar] <image sidebar.png>", "3. [map] map 0.0000,0.0000 span 0.0000x0.0000, 0 overlays, 0 annotations" },
				Host.Screen().Take(3));

			// The menu button goes back to the menu (the home screen), which connects again as it appears.
			Host.Execute("tap sidebar.png");
			StartTests.CloseConnectionFailure();
			Assert.Contains(Host.Screen(), l => l.EndsWith("[label] Read Fault Codes"));
		}

		[Fact]
		public void ChoosingALogAndAnItemPlotsTheLoggedPositionsOnTheMap()
		{
			string folder = Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", LaunchConnected());
			File.Delete(Path.Combine(ApplicationPaths.ApplicationDataPath, "Trips", Path.GetFileName(folder) + ".csv"));
			WriteFile(folder, "2026-12-12_09-00-00.csv", "DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm)", "09:00:00,47.0,11.0,500,0,900");
			WriteFile(folder, "2026-12-13_10-00-00.csv",
				"DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm),Vehicle speed (km/h)",
				"10:00:00,48.1000,11.5000,500,0,800,0",
				"10:00:01,0,0,0,1,1200,10",
				"10:00:02,48.1010,11.5010,500,2,1500,20",
				"10:00:03,48.1020,11.5030,500,3,2500,45");
			MapsOverlayView map = OpenMap();

			// The newest log first.
			Assert.Equal(new[] { "1. [title] Choose Log to Display", "2. [row] 2026-12-13 10:00:00", "3. [row] 2026-12-12 09:00:00" }, Host.Screen().Take(3));
			Host.Execute("tap 2026-12-13 10:00:00");
			Host.Execute("tap Done");
			WaitFor("1. [title] Choose Item to Display");
			Assert.Equal(new[] { "3. [row] Engine speed (800rpm / 2500rpm)", "4. [row] Vehicle speed (0km/h / 45km/h)" }, Host.Screen().Skip(2).Take(2));
			Host.Execute("tap Engine speed");
			Host.Execute("tap Done");

			// The position without a GPS fix (0,0) is left out; the map shows the whole path.
			Assert.Equal("3. [map] map 48.1010,11.5015 span 0.0020x0.0030, 1 overlays, 0 annotations, drawn: 2 lines in 2 colours", Host.Screen()[2]);
			PathOverlay path = (PathOverlay)MapView(map).Overlays.Single();
			Assert.Equal(3, path.Points.Count);
			Assert.Equal(2500f, path.ValueAtIndex(2));
		}

		[Fact]
		public void TheColourBarOfTheChosenItemLiesOverTheMap()
		{
			WriteFile(Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", LaunchConnected()), "2026-12-11_08-00-00.csv",
				"DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm)", "08:00:00,48.1,11.5,500,0,900", "08:00:01,48.102,11.503,500,1,1800");
			MapsOverlayView map = OpenMap();
			Host.Execute("tap 2026-12-11 08:00:00");
			Host.Execute("tap Done");
			WaitFor("1. [title] Choose Item to Display");
			Host.Execute("tap Engine speed");
			Host.Execute("tap Done");

			// The bar is the screen's front view, over the full-size map.
			Assert.Equal("Engine speed", Assert.IsType<ColorBarOverlayView>(map.View.Subviews.Last()).MiddleValueText);
		}

		[Fact]
		public void ALogWithoutValuesOnlyWarnsThatNoGpsIsLoggedAndLeavesTheMapUsable()
		{
			WriteFile(Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", LaunchConnected()), "2026-12-10_08-00-00.csv");
			OpenMap();
			Host.Execute("tap 2026-12-10 08:00:00");
			Host.Execute("tap Done");
			for (int i = 0; i < 50 && Host.Screen().Any(l => l.EndsWith("Loading log file...")); i++)
				Host.Execute("wait 0.1");

			// No item list follows, and nothing fails in the background; the warning shows while location services are
			// off (once a test has fed a position they stay on).
			if (!CoreLocation.CLLocationManager.LocationServicesEnabled)
			{
				Assert.Equal("1. [alert] GPS Coordinates Not Logged", Host.Screen()[0]);
				Host.Execute("tap OK");
			}
			Assert.Equal(new[] { "1. [title] Map", "2. [bar] <image sidebar.png>" }, Host.Screen().Take(2));
		}

		[Fact]
		public void TheParkedVehiclePinStandsWhereTheNewestTripOfTheLastVehicleEnded()
		{
			string vin = LaunchConnected();
			WriteFile(Path.Combine(ApplicationPaths.ApplicationDataPath, "Trips"), vin + ".csv",
				"2026-12-12,48.0,11.0,48.2,11.2",
				"2026-12-13,48.2,11.2,48.3,11.4");
			ScanTool.Instance.Disconnect();
			MapsOverlayView map = OpenMap();
			Host.Execute("wait 0.5");

			MKPointAnnotation pin = (MKPointAnnotation)MapView(map).Annotations.Single();
			Assert.Equal("Parked Vehicle", pin.Title);
			Assert.Equal(vin + ", 2026-12-13", pin.Subtitle);
			Assert.Equal(48.3, pin.Coordinate.Latitude);
			Assert.Equal(11.4, pin.Coordinate.Longitude);
		}

		[Fact]
		public void PointsCloserThanTenMetresToTheLastAreNotAdded()
		{
			MKMapView mapView = new MKMapView(CGRect.Empty);
			PathOverlay path = new PathOverlay(mapView, new List<MKPointAnnotation>()) { CalculateBounds = true };

			path.AddCoordinate(new PointAnnotation(new CoreLocation.CLLocationCoordinate2D(48.0, 11.0)), 1f);
			path.AddCoordinate(new PointAnnotation(new CoreLocation.CLLocationCoordinate2D(48.00005, 11.0)), 2f);
			path.AddCoordinate(new PointAnnotation(new CoreLocation.CLLocationCoordinate2D(48.0002, 11.0)), 3f);

			Assert.Equal(new[] { 48.0, 48.0002 }, path.Points.Select(p => p.Coordinate.Latitude));
			Assert.Equal(3f, path.ValueAtIndex(1));
			Assert.Equal(48.0001, mapView.Region.Center.Latitude, 6);
		}

		[Fact]
		public void LongLogsAreThinnedToAboutFiveHundredPlottedPoints()
		{
			string path = WriteFile(Path.Combine(Path.GetTempPath(), "welmebex-maps-" + Guid.NewGuid().ToString("N")), "2026-12-13_10-00-00.csv",
				new[] { "DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm)" }
				.Concat(Enumerable.Range(0, 2000).Select(i => "t,48." + i.ToString("D4") + ",11.0,500," + i + ",900")).ToArray());
			try
			{
				WelmeBex.Mobile.Applications.Components.CSVLog log = new WelmeBex.Mobile.Applications.Components.CSVLog(WelmeBex.Utilities.Logging.CSVLogFile.FromPath(path));
				log.ParseFile();

				Assert.Equal(4f, new PathOverlayFile(log, "Engine speed").PlotIncrement);
				Assert.False(new PathOverlayFile(log, "Oil pressure").HasData);
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(path), true);
			}
		}
	}
}

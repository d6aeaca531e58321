using System;
using System.IO;
using System.Linq;
using ObdAdapter;
using SQLite;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Tests.Performance;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.SettingsScreen
{
	/// <summary>
	/// The settings screen's Vehicles row, connected to the adapter stand-in: the vehicle added by hand, chosen
	/// among the saved vehicles and deleted; the saved vehicles as the app's database keeps them.
	/// </summary>
	[Collection("Host")]
	public class VehicleTests : IDisposable
	{
		private readonly AdapterServer adapter = AdapterServer.Start(0);

		public void Dispose()
		{
			foreach (Vehicle vehicle in VehicleManagement.Instance.Vehicles.ToList())
				VehicleManagement.Instance.DeleteVehicle(vehicle);
			VehicleManagement.Instance.Vehicle = null;
			ScanTool.Instance.Disconnect();
			Host.Reset();
			this.adapter.Dispose();
		}

		private static void openVehicles()
		{
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			for (int i = 0; i < 10; i++)
			{
				StartTests.CloseVehicleSheets();
				Host.Execute("wait 0.1");
			}
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new SettingsViewController(), false);
			Host.RunPending();
			Host.Execute("tap Vehicles");
		}

		/// <summary>
		/// The VINs of the saved vehicles, as a new start of the app reads them from its database.
		/// </summary>
		private static string[] savedVins()
		{
			using (SQLiteConnection db = new SQLiteConnection(Path.Combine(ApplicationPaths.ApplicationDataPath, "WelmeBex.db")))
				return db.QueryScalars<string>("SELECT VIN FROM PrimaryVehicles ORDER BY Id").ToArray();
		}

		[Fact]
		public void AVehicleAddedByHandIsSavedAndDeletedForGood()
		{
			StartTests.PointAt(this.adapter.Port);
			openVehicles();
			string vin = ScanTool.Instance.ConnectionDetails.Vin;
			Assert.NotNull(StartTests.Line(@"\[row\] No saved vehicles"));

			Host.Execute("tap Add Vehicle");
			Assert.NotNull(StartTests.Line(@"\[row\] Year - 20\d\d"));
			Host.Execute("tap " + StartTests.Line(@"\[button\] Add Vehicle").Split('.')[0]);
			string added = @"\[row\] 20\d\d \w{3} \w{5} " + vin + @" \(checked\)";
			Assert.True(PerformanceTests.WaitFor(added));
			string row = StartTests.Line(added);
			Assert.Equal(new[] { vin }, savedVins());
			// Saved while connected, the vehicle's supported parameters were read; no enhanced definition matched.
			Assert.True(VehicleManager.DefaultVehicle.SupportTestingComplete);

			Host.Execute("delete " + row.Split('.')[0]);
			Assert.NotNull(StartTests.Line(@"\[row\] Add Vehicle"));
			Assert.Null(StartTests.Line(@"\[row\] 20\d\d .*"));
			Assert.Empty(savedVins());
		}

		[Fact]
		public void AddingAVehicleOfSeveralMatchesTellsOfNoEnhancedSupportOnceAndNotOnLaterChanges()
		{
			StartTests.PointAt(this.adapter.Port);
			openVehicles();
			string vin = ScanTool.Instance.ConnectionDetails.Vin;
			VehicleManagement.Instance.SetVehicleValue(new Vehicle(vin));
			VehicleManagement.Instance.SetVehicleValue(new Vehicle(vin));
			// An enhanced definition covers the connected vehicle.
			WelmeBex.OBD2.Enhanced.EnhancedNetwork network = new WelmeBex.OBD2.Enhanced.EnhancedNetwork();
			ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks.Add(network);
			VehicleManager.DefaultVehicle.EnhancedNetwork = network;
			try
			{
				Host.Execute("tap Add Vehicle");
				Host.Execute("tap " + StartTests.Line(@"\[button\] Add Vehicle").Split('.')[0]);
				Assert.EndsWith("[alert] Enhanced Data", Host.Screen()[0]);
				Host.Execute("tap OK");
				// The detection that follows may ask which of the VIN's vehicles it is (after an earlier test of
				// this class it does not).
				for (int wait = 0; wait < 50 && Host.Screen()[0] != "1. [title] " + vin; wait++)
					Host.Execute("wait 0.1");
				if (Host.Screen()[0] == "1. [title] " + vin)
					Host.Execute("tap Cancel");

				// A later change of the vehicle tells nothing.
				VehicleManagement.Instance.SetVehicleValue(VehicleManagement.Instance.Vehicles[0]);
				Host.RunPending();
				Assert.DoesNotContain(Host.Screen(), l => l.EndsWith("[alert] Enhanced Data"));
			}
			finally
			{
				ScanTool.Instance.EnhancedDiagnostics.EnhancedNetworks.Remove(network);
				VehicleManager.DefaultVehicle.EnhancedNetwork = null;
			}
		}

		[Fact]
		public void TheVehicleChosenAmongTheSavedOnesIsTheOneTheAppWorksWith()
		{
			Vehicle other = new Vehicle("1HGCM82633A004352");
			VehicleManagement.Instance.SetVehicleValue(other);
			StartTests.PointAt(this.adapter.Port);
			openVehicles();
			Host.Execute("tap Add Vehicle");
			Host.Execute("tap " + StartTests.Line(@"\[button\] Add Vehicle").Split('.')[0]);
			// The editor closes 300 ms after the vehicle is added.
			Assert.True(PerformanceTests.WaitFor(@"\[row\] Choose Vehicle"));
			Assert.NotSame(other, VehicleManagement.Instance.ActiveVehicle);

			Host.Execute("tap Choose Vehicle");
			Assert.Equal("1. [title] Saved Vehicles", Host.Screen()[0]);
			Host.Execute("tap 2003 1HG CM826 1HGCM82633A004352");
			Host.Execute("tap OK");
			Assert.NotNull(StartTests.Line(@"\[row\] 2003 1HG CM826 1HGCM82633A004352 \(checked\)"));
			Assert.Same(other, VehicleManagement.Instance.ActiveVehicle);
		}
	}
}

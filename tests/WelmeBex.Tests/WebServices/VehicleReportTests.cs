/*
 * Runs the app on the host against an adapter server and a report service on local ports, and
 * checks when vehicle reports reach the service: once on connecting, again for a changed VIN,
 * again after choosing the ECU, and later when the service was first unreachable. The service
 * address is a shared preference set in each test and cleared in Dispose, which also restores the
 * last VIN.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ObdAdapter;
using RegistrationService;
using SQLite;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.WebServices.VehicleReportingv2;
using Xunit;

namespace WelmeBex.Tests.WebServices
{
	/// <summary>
	/// The vehicle report of the app on the host, connected to the adapter stand-in, to the service stand-in. Each
	/// test's car has a VIN of its own: the reports kept by earlier tests of the process are not its. The VIN
	/// connected last is restored, so that the next tests' car is not a new vehicle to the app.
	/// </summary>
	[Collection("Host")]
	public class VehicleReportTests : IDisposable
	{
		private const string ServiceAddressKey = "VehicleReporting.ServiceAddress";
		private const string LastVinKey = "VehicleManager.LastVin";

		private readonly AdapterServer adapter = AdapterServer.Start(0);
		private readonly RegistrationServer service = RegistrationServer.Start(0);
		/// <summary>
		/// Read as the instance is built, before the constructor assigns a new VIN, so Dispose can
		/// put the earlier value back.
		/// </summary>
		private readonly string lastVin = PreferenceStore.Shared.GetValueOrDefault<string>(LastVinKey, null);

		public VehicleReportTests()
		{
			this.adapter.Car.Vin = NewVin();
			StartTests.PointAt(this.adapter.Port);
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			PreferenceStore.Shared.Set<string>(ServiceAddressKey, null);
			PreferenceStore.Shared.Set(LastVinKey, this.lastVin);
			this.adapter.Dispose();
			this.service.Dispose();
		}

		private static string NewVin()
		{
			// Three fixed characters plus 14 upper-case hex digits make 17 characters, the length
			// of a VIN, and a new Guid each time keeps the VINs of tests apart.
			return "1WB" + Guid.NewGuid().ToString("N").Substring(0, 14).ToUpperInvariant();
		}

		private static void WaitUntil(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Gives up silently after 10 seconds; callers assert afterwards, so a timeout shows as
			// a failed assertion rather than an exception.
			while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.1");
		}

		private VehicleReport[] Reports(string vin, int count)
		{
			// Waits for at least count reports for this VIN, then returns all of them, so
			// Assert.Single also catches an extra report that has already arrived.
			WaitUntil(() => this.service.ReceivedReports.Count(r => r.Vehicle.Vin == vin) >= count);
			return this.service.ReceivedReports.Where(r => r.Vehicle.Vin == vin).ToArray();
		}

		private static void Reconnect()
		{
			ScanTool.Instance.Disconnect();
			ScanTool.Instance.BeginConnect(true, null, null);
			Assert.True(StartTests.WaitForUpAndRunning());
		}

		[Fact]
		public void ConnectingReportsTheVehicleAndKeepsItsRowsAndAChangedVehicleIsReportedAgain()
		{
			PreferenceStore.Shared.Set(ServiceAddressKey, this.service.Address);
			string vin = this.adapter.Car.Vin;
			Host.Launch("AppDelegate");

			VehicleReport report = Assert.Single(this.Reports(vin, 1));
			Assert.Equal(new object[] { 1, "ELM327 v1.5" }, new object[] { report.Vehicle.OBDStandard, report.ReportInformation.ReportingAdapter });
			// Engine speed (PID 0C) is bit 12 of the first bitmap of service 01.
			Assert.Contains(report.SupportedItems, b => b.Ecu == "7E8" && b.SupportedItemsRequest == 0 && (b.SupportedItems & 0x80000000u >> 11) != 0);
			using (SQLiteConnection builds = new SQLiteConnection(AI.DataPaths.VehicleReportBuildsPath))
			{
				// Waits for the stored row of the reported vehicle, keyed by its fingerprint, to
				// reach Synchronized.
				WaitUntil(() => builds.Find<Vehicle>(report.Vehicle.Fingerprint).SynchronizationState == SynchronizationState.Synchronized);
				Assert.Equal(SynchronizationState.Synchronized, builds.Find<Vehicle>(report.Vehicle.Fingerprint).SynchronizationState);
			}

			// Reconnecting with the same VIN must send nothing new; the second reconnect, with the
			// changed VIN, does, and each VIN ends with exactly one report.
			Reconnect();
			string changed = NewVin();
			this.adapter.Car.Vin = changed;
			Reconnect();

			Assert.Single(this.Reports(changed, 1));
			Assert.Single(this.Reports(vin, 1));
		}

		[Fact]
		public void WithTheServiceStoppedTheAppKeepsWorkingAndTheReportIsSentAfterTheNextConnection()
		{
			// The server is disposed at once, so the stored address points at a port where nothing
			// answers.
			using (RegistrationServer stopped = RegistrationServer.Start(0))
				PreferenceStore.Shared.Set(ServiceAddressKey, stopped.Address);
			string vin = this.adapter.Car.Vin;
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());

			string notSent = " was not sent, and is kept to be sent after the next connection: The vehicle reporting service could not be reached";
			WaitUntil(() => File.Exists(Global.LogHandler.FilePath) && File.ReadAllText(Global.LogHandler.FilePath).Contains(notSent));
			Assert.Contains(notSent, File.ReadAllText(Global.LogHandler.FilePath));
			Assert.Equal(ConnectionStatus.UpAndRunning, ScanTool.Instance.ConnectionDetails.ConnectionStatus);

			PreferenceStore.Shared.Set(ServiceAddressKey, this.service.Address);
			Reconnect();

			Assert.Single(this.Reports(vin, 1));
		}

		[Fact]
		public void ChoosingTheVehiclesEcuReportsTheVehicleAgain()
		{
			PreferenceStore.Shared.Set(ServiceAddressKey, this.service.Address);
			string vin = this.adapter.Car.Vin;
			Host.Launch("AppDelegate");
			Assert.Single(this.Reports(vin, 1));
			StartTests.CloseVehicleSheets();

			EnhancedModuleSelector.ShowPopupAsk(UIApplication.SharedApplication.KeyWindow.RootViewController);
			Host.Execute("tap 7E8");

			Assert.Equal(2, this.Reports(vin, 2).Length);
		}
	}
}

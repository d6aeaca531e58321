using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.LiveData
{
	/// <summary>
	/// The settings screens of live data, opened as a settings row opens them (pushed): the supported PIDs, and the
	/// user-defined PIDs (add, test, edit, delete, export and import), which the app keeps in its database.
	/// </summary>
	[Collection("Host")]
	public class UserDefinedPidsTests : IDisposable
	{
		/// <summary>
		/// Seeded before Open so the list opens with those rows, and read back after screen actions
		/// to check what Save, Delete and Import stored.
		/// </summary>
		private readonly AdvancedUserPidRepository repository = OBDSession.UnitOfWork.AdvancedUserPidRepository;
		private AdapterServer adapter;

		public UserDefinedPidsTests()
		{
			// Removes every stored PID so the exact row lists and the Single() calls below only
			// ever see what the current test added.
			this.repository.GetAllAdvancedUserPids().ForEach(pid => this.repository.RemoveAdvancedUserPid(pid, this.repository.DataProvider));
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			// Dispose is also called in the middle of a test before a second Open. Open overwrites
			// adapter, so after a second Open without an adapter this finds null and does not
			// dispose the first server twice.
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Launches the app connected to the adapter stand-in (or, without one, where nothing answers) and opens the
		/// settings screen's row.
		/// </summary>
		private void Open(string row, bool connected)
		{
			this.adapter = connected ? AdapterServer.Start(0) : null;
			// Binding port 0 and stopping the listener again yields a port that was just free and
			// now has nothing listening, so the app's connection attempt fails without waiting for
			// a server.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			StartTests.PointAt(connected ? this.adapter.Port : ((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
			Host.Launch("AppDelegate");
			// Connected, the test waits for the app to report it is running. Otherwise the
			// connection failure has to be closed before the settings screen can be reached.
			if (connected)
				Assert.True(StartTests.WaitForUpAndRunning());
			else
				StartTests.CloseConnectionFailure();
			StartTests.CloseVehicleSheets();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new SettingsViewController(), false);
			// Lets the host process the push before the row is tapped.
			Host.RunPending();
			Host.Execute("tap " + row);
		}

		private static string WaitFor(string pattern)
		{
			Stopwatch watch = Stopwatch.StartNew();
			string line;
			// Polls in 0.1 s host waits until a line matches, for at most 10 s of real time.
			while ((line = StartTests.Line(pattern)) == null && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.1");
			// A timeout fails here rather than returning null. The returned line keeps its "N. "
			// prefix, which callers split on '.' to tap the row by its number.
			Assert.NotNull(line);
			return line;
		}

		/// <summary>
		/// Types in the field under the form's section header.
		/// </summary>
		private static void Type(string header, string text)
		{
			int line = Host.Screen().ToList().FindIndex(l => l.EndsWith("[header] " + header)) + 2;
			Host.Execute("type " + line + " " + text);
		}

		private static void Menu(string action)
		{
			Host.Execute("tap Menu...");
			Host.Execute("tap " + action);
		}

		private static string[] Rows()
		{
			// Keeps only switch rows and cuts through the first "] ", so "3. [switch] Boost: on"
			// becomes "Boost: on", in screen order.
			return Host.Screen().Where(l => l.Contains("[switch]")).Select(l => l.Substring(l.IndexOf("] ") + 2)).ToArray();
		}

		[Fact]
		public void SupportedPidsListsThePidsTheCarReportsOrWhyThereAreNone()
		{
			Open("Supported PIDs", true);
			Host.Execute("tap " + WaitFor(@"\[row\] Current Data \(Service 01\) >").Split('.')[0]);
			Host.Execute("tap ECU");

			Assert.NotNull(StartTests.Line(@"\[row\] 010C - Engine speed"));
			Assert.NotNull(StartTests.Line(@"\[row\] 0151 - Fuel type"));
			// The 0100 request itself is not offered as a PID row.
			Assert.Null(StartTests.Line(@"\[row\] 0100 .*"));

			Dispose();
			Open("Supported PIDs", false);
			Host.Execute("tap " + WaitFor(@"\[row\] Current Data \(Service 01\) >").Split('.')[0]);
			Host.Execute("tap Vehicle");
			// Without a connection the list names the reason instead of PIDs.
			Assert.NotNull(StartTests.Line(@"\[row\] None - The vehicle is not connected\."));
		}

		[Fact]
		public void AddRefusesAnEmptyNameAndABadFormulaTestsThePidOnTheCarAndSavesIt()
		{
			Open("User Defined PIDs", true);
			Menu("Add A New PID");
			Host.Execute("tap Save");
			// Save with an empty name is refused with a message on the alert's second line.
			Assert.Equal("2. [message] Enter the name of the PID.", Host.Screen()[1]);
			Host.Execute("tap OK");
			Type("Name", "Engine RPM");
			Type("PID", "0C");
			Type("Response Bytes", "2");
			// One closing parenthesis is missing, so Save reports that the formula does not read.
			// The balanced version follows.
			Type("Formula", "((B1 * 256) + B2 / 4");
			Host.Execute("tap Save");
			Assert.StartsWith("2. [message] The formula \"((B1 * 256) + B2 / 4\" does not read", Host.Screen()[1]);
			Host.Execute("tap OK");
			Type("Formula", "((B1 * 256) + B2) / 4");

			Host.Execute("tap Test PID");
			string value = WaitFor(@"\[row\] Engine RPM - \d+\.\d\d #");
			// Split on spaces, "N. [row] Engine RPM - 1234.56 #" puts the number at index 5. For
			// bytes 1A F8 the formula gives (26 * 256 + 248) / 4 = 1726, inside the checked range.
			Assert.InRange(double.Parse(value.Split(' ')[5], System.Globalization.CultureInfo.CurrentCulture), 500, 8000);
			Host.Execute("tap Done");
			Host.Execute("tap Save");

			Assert.Equal(new[] { "Engine RPM: on" }, Rows());
			AdvancedUserPID saved = this.repository.GetAllAdvancedUserPids().Single();
			// Mode "01" and module "OBD" were not typed. They are what the add form stores for
			// this PID.
			Assert.Equal(new object[] { "0C", "01", 2, "OBD" }, new object[] { saved.Pid, saved.PidMode, saved.ResponseBytes, saved.ModuleName });
		}

		[Fact]
		public void EditSavesTheChangesOfTheStoredPidAndCancelKeepsIt()
		{
			this.repository.AddAdvancedUserPid(new AdvancedUserPID("Boost", "g", 1, "0", "255", "B1", "7E0", "0B", "kPa", "OBD", "Manifold", true), this.repository.DataProvider);
			Open("User Defined PIDs", false);

			Host.Execute("tap Edit");
			Type("Name", "Manifold pressure");
			// Cancel drops the typed name, so the stored row keeps its old one.
			Host.Execute("tap Cancel");
			Assert.Equal(new[] { "Boost: on" }, Rows());

			Host.Execute("tap Edit");
			Type("Name", "Manifold pressure");
			Host.Execute("tap " + StartTests.Line(@"\[row\] Module Specific Setup >").Split('.')[0]);
			Host.Execute("tap Select A Module");
			Host.Execute("tap Engine");
			// The chosen module shows checked and is stored as "ENG" (checked below).
			Assert.NotNull(StartTests.Line(@"\[row\] Engine \(checked\)"));
			Host.Execute("back");
			Host.Execute("back");
			Host.Execute("tap Save");

			Assert.Equal(new[] { "Manifold pressure: on" }, Rows());
			AdvancedUserPID saved = this.repository.GetAllAdvancedUserPids().Single();
			Assert.Equal(new[] { "Manifold pressure", "ENG", "0B", "B1" }, new[] { saved.Name, saved.ModuleName, saved.Pid, saved.Formula });
		}

		[Fact]
		public void APredefinedPidIsAddedItsSwitchIsKeptAndDeleteRemovesARow()
		{
			this.repository.AddAdvancedUserPid(new AdvancedUserPID("Boost", "g", 1, "0", "255", "B1", "7E0", "0B", "kPa", "OBD", "Manifold", true), this.repository.DataProvider);
			Open("User Defined PIDs", false);

			Menu("Add A Predefined PID");
			Host.Execute("tap ABS Brake Pressure");
			// The predefined PID is appended after the existing row and starts switched off.
			Assert.Equal(new[] { "Boost: on", "Brake Pressure: off" }, Rows());

			Host.Execute("tap Brake Pressure: off");
			Assert.True(this.repository.GetAllAdvancedUserPids().Last().Enabled);
			Host.Execute("tap Delete");
			// Only the predefined PID is left, now on, so the row Delete removed was the seeded
			// one.
			Assert.Equal(new[] { "Brake Pressure: on" }, Rows());
			Assert.Equal("Brake Pressure", this.repository.GetAllAdvancedUserPids().Single().Name);
		}

		[Fact]
		public void ThePredefinedBrakeDutyCycleReadsItsOneResponseByteAndIsSavedFromItsEditor()
		{
			Open("User Defined PIDs", false);

			Menu("Add A Predefined PID");
			Host.Execute("tap ABS Brake Dutycycle");
			Host.Execute("tap Edit");
			Host.Execute("tap Save");

			Assert.Equal(new[] { "Brake Dutycycle: off" }, Rows());
			AdvancedUserPID saved = this.repository.GetAllAdvancedUserPids().Single();
			Assert.Equal(1, saved.ResponseBytes);
			// The full-scale byte 255 evaluates to 100 through the stored formula.
			Assert.Equal(100, PID.EvaluateFormula(saved.Formula, new byte[] { 255 }), 2);
		}

		[Fact]
		public void ExportedPidsAreImportedBackFromTheFileAfterRemoveAll()
		{
			// The description holds a comma and the formula a minus, so the round trip below shows
			// both survive the CSV export and import.
			this.repository.AddAdvancedUserPid(new AdvancedUserPID("Boost", "g", 1, "0", "255", "B1 - 100", "7E0", "0B", "kPa", "OBD", "Manifold, absolute", true), this.repository.DataProvider);
			Open("User Defined PIDs", false);

			Menu("Export PIDs");
			Type("New File", "exported");
			Host.Execute("tap Save");
			string file = Path.Combine(ApplicationPaths.ApplicationDataPath, "exported.csv");
			// One stored PID gives a two-line file.
			Assert.Equal(2, File.ReadAllLines(file).Length);

			Menu("Remove All PIDs");
			Host.Execute("tap Remove All");
			Assert.Empty(Rows());

			Menu("Import PIDs");
			Host.Execute("tap exported.csv");
			// The import list shows the file's PID before Save adds it to the repository.
			Assert.Equal(new[] { "Boost: on" }, Rows());
			Host.Execute("tap Save");

			Assert.Equal(new[] { "Boost: on" }, Rows());
			AdvancedUserPID imported = this.repository.GetAllAdvancedUserPids().Single();
			Assert.Equal(new[] { "0B", "B1 - 100", "7E0", "Manifold, absolute" }, new[] { imported.Pid, imported.Formula, imported.Header, imported.Description });
			File.Delete(file);
		}

		[Fact]
		public void TheImportListShowsItsToolbarWithTheSelectButtons()
		{
			this.repository.AddAdvancedUserPid(new AdvancedUserPID("Boost", "g", 1, "0", "255", "B1", "7E0", "0B", "kPa", "OBD", "Manifold", true), this.repository.DataProvider);
			Open("User Defined PIDs", false);
			Menu("Export PIDs");
			Type("New File", "toolbar");
			Host.Execute("tap Save");

			Menu("Import PIDs");
			Host.Execute("tap toolbar.csv");

			UIViewController top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			// Follows the chain of presented controllers to the topmost one, which is the import
			// list's navigation controller.
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			UINavigationController importList = (UINavigationController)top;
			Assert.False(importList.ToolbarHidden);
			Assert.Equal(new[] { "Select All", "Select None" }, importList.TopViewController.ToolbarItems.Select(item => item.Title));
			File.Delete(Path.Combine(ApplicationPaths.ApplicationDataPath, "toolbar.csv"));
		}

		[Fact]
		public void LoggedItemsPutTheirPidsInTheCartAndAreSavedAsXml()
		{
			PID rpm = PID.Find(0x2F);
			PIDLoggableItem item = new PIDLoggableItem(rpm);
			PIDLoggableItem again = new PIDLoggableItem(rpm);
			// Two items for the same PID. Save marks the PID as a cart PID and flags the second
			// item as changed, as the XML shows. RemoveAll clears the mark again.
			Assert.False(rpm.IsCartPID);

			WelmeBex.Mobile.Applications.PIDs.Instance.LoggedItems.Add(item);
			WelmeBex.Mobile.Applications.PIDs.Instance.LoggedItems.Add(again);
			// Save writes its XML into this folder, which may not exist yet.
			Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
			WelmeBex.Mobile.Applications.PIDs.Instance.LoggedItems.Save();

			Assert.True(rpm.IsCartPID);
			Assert.True(again.PidItemChanged);
			string xml = File.ReadAllText(Path.Combine(ApplicationPaths.ApplicationDataPath, "PidValuesConfiguration.xml"));
			Assert.Contains("<PidItem PidItemChanged=\"True\" Cycles=\"0\" Mode=\"01\" PID=\"2F\" />", xml);

			WelmeBex.Mobile.Applications.PIDs.Instance.LoggedItems.RemoveAll();
			Assert.False(rpm.IsCartPID);
		}
	}
}

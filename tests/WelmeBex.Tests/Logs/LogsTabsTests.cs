/*
 * Drives the app on the test host through the Logs tabs, the message log, logging setup, backup
 * and restore and the file chooser, asserting on the numbered lines that Host.Screen prints. The
 * constructor clears the app's Logs folder before each test. Dispose undoes what a test changes:
 * it ends any CSV log, disconnects, resets the host, sets the menu's first-appearance flag again,
 * empties the logged items, clears the Dropbox preferences and removes the iCloud folder. push
 * opens a screen and tap taps a line by its pattern. recordDataLog records a short data log
 * through the Data Logs screen and returns the file's lines.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// The iPad menu's Logs tabs, the message log, the logging setup and the backup and restore (cloud sync) screens of
	/// the settings, and the file chooser, on the host; the data logs are recorded from the adapter stand-in.
	/// </summary>
	[Collection("Host")]
	public class LogsTabsTests : IDisposable
	{
		/// <summary>
		/// Root of the Dropbox and iCloud folders that the tests check. Path.Combine throws if HOME
		/// is unset.
		/// </summary>
		private static readonly string home = Environment.GetEnvironmentVariable("HOME");
		/// <summary>
		/// Set only by tests that start or get an adapter; Dispose releases it only when not null.
		/// </summary>
		private AdapterServer adapter;

		public LogsTabsTests()
		{
			// Removes the data logs of earlier tests, so each test sees only the logs it records
			// itself.
			string logs = Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs");
			if (Directory.Exists(logs))
				Directory.Delete(logs, true);
		}

		public void Dispose()
		{
			// Closes any data log a test left recording before the connection and the host are
			// torn down.
			Vehicle.EndCSVLog();
			ScanTool.Instance.Disconnect();
			// Clears IOS_IDIOM so a value set by one test does not carry into the next launch.
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			// As a new start of the app would have it, the iPad menu's first appearance asks again to register.
			typeof(MainViewControlleriPad).GetField("FirstAppearance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
			// Emptied and saved, so the stored configuration read back at a later start begins
			// empty again.
			PIDs.Instance.LoggedItems.RemoveAll();
			PIDs.Instance.LoggedItems.Save();
			// Unlinks Dropbox and turns CSV sync off, so later data logs are not copied.
			WelmeBex.Mobile.Applications.Preferences.Current.Dropbox.UserToken = null;
			WelmeBex.Mobile.Applications.Preferences.Current.Dropbox.SyncCsvLogs = false;
			// Removes the iCloud folder that
			// SettingsExportedToiCloudAreImportedFromItWhileSignedIn creates, along with what it
			// exported.
			if (Directory.Exists(Path.Combine(home, ".welmebex-ios", "iCloud")))
				Directory.Delete(Path.Combine(home, ".welmebex-ios", "iCloud"), true);
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Pushes without animation, then runs the pending host work, so the new screen's lines are
		/// there for the next Screen or Execute call.
		/// </summary>
		private static void push(UIViewController screen)
		{
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(screen, false);
			Host.RunPending();
		}

		/// <summary>
		/// Taps the last line that matches the pattern (kind and text).
		/// </summary>
		private static void tap(string pattern)
		{
			// The pattern is anchored after the "N. " number. Last picks the later of several
			// matches, and it throws if nothing matches.
			string line = Host.Screen().Last(l => Regex.IsMatch(l, @"^\d+\. " + pattern + "$"));
			// Taps by the line's number: for "7. [switch] Sync CSV Logs: off" the command is "tap
			// 7".
			Host.Execute("tap " + line.Substring(0, line.IndexOf('.')));
		}

		/// <summary>
		/// Records a data log on the Data Logs screen until it has rows of values; its lines.
		/// </summary>
		private static string[] recordDataLog()
		{
			push(new DataLogsView());
			Host.Execute("tap Start");
			// Read right after Start: the file this recording writes to.
			string path = Vehicle.CurrentCSVLogFile.CSVFilePath;
			Stopwatch watch = Stopwatch.StartNew();
			// Polls until the file has at least three lines (the header and two value rows), or
			// until 10 seconds pass. The lines are returned whatever their count.
			while (File.ReadAllLines(path).Length < 3 && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.2");
			Host.Execute("tap Stop");
			// Back to the screen that was open before, so callers can go on tapping, e.g. Backup &
			// Restore in the settings.
			Host.Execute("back");
			return File.ReadAllLines(path);
		}

		[Fact]
		public void LogsRowShowsTheMessageLogDataLogsTripMeterAndGraphingTabs()
		{
			// Connected, as the menu's first appearance asks to register the adapter once a connection is up.
			this.adapter = StartTests.LaunchPadConnected();

			// The Logs row opens on its first tab, the message log.
			Host.Execute("tap Logs");
			Assert.NotNull(StartTests.Line(@"\[title\] Message Log"));
			Assert.NotNull(StartTests.Line(@"\[tab\] Message Log \(selected\)"));
			Host.Execute("tap Tab 2");
			Assert.NotNull(StartTests.Line(@"\[tab\] Data Logs \(selected\)"));
			Host.Execute("tap Tab 3");
			Assert.NotNull(StartTests.Line(@"\[row\] Trip Meter - .* km"));
			Host.Execute("tap Tab 4");
			// The Graphing tab may first show a tip alert. Yes! dismisses it so the graph's line
			// can be found.
			if (Host.Screen()[0].Contains("[alert]"))
				Host.Execute("tap Yes!");
			Assert.NotNull(StartTests.Line(@"\[view\] Engine speed \(rpm\): .*"));
			Assert.NotNull(StartTests.Line(@"\[tab\] Graphing \(selected\)"));
		}

		/// <summary>
		/// Opens the Logs row's Graphing tab, answering its tip.
		/// </summary>
		private static void openGraphingTab()
		{
			Host.Execute("tap Logs");
			Host.Execute("tap Tab 4");
			if (Host.Screen()[0].Contains("[alert]"))
				Host.Execute("tap Yes!");
		}

		[Fact]
		public void TheGraphingTabShownAgainTellsThatTheConnectionWasLost()
		{
			this.adapter = StartTests.LaunchPadConnected();
			openGraphingTab();
			Assert.NotNull(StartTests.Line(@"\[bar\] Stop"));
			// Leaves the tab and shows it again before the disconnect, so the check is on the tab
			// shown a second time.
			Host.Execute("tap Message Log");
			Host.Execute("tap Graphing");

			ScanTool.Instance.Disconnect();
			// Polls for up to 5 seconds, as the label changes only once the lost connection is
			// noticed.
			Stopwatch watch = Stopwatch.StartNew();
			while (StartTests.Line(@"\[label\] Not connected: .*") == null && watch.Elapsed < TimeSpan.FromSeconds(5))
				Host.Execute("wait 0.1");
			Assert.NotNull(StartTests.Line(@"\[label\] Not connected: the connection to the vehicle was lost\."));
		}

		[Fact]
		public void TheGraphingTabStartsGraphingWhenAVehicleIsConnected()
		{
			this.adapter = StartTests.LaunchPad();
			openGraphingTab();
			// Launched without a connection, the tab shows this label in place of the graphs.
			Assert.NotNull(StartTests.Line(@"\[label\] Not connected: graphing starts when a vehicle is connected\."));

			// The connection button connects. ClosePrompts then clears the dialogs that follow, so
			// the graph's line can be read.
			Host.Execute("tap images/connection.png");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.ClosePrompts();
			Stopwatch watch = Stopwatch.StartNew();
			// Matches only once values have arrived: a number and a point count after the rpm
			// label.
			while (StartTests.Line(@"\[view\] Engine speed \(rpm\): \d+(\.\d+)? \(\d+ points\)") == null && watch.Elapsed < TimeSpan.FromSeconds(5))
				Host.Execute("wait 0.1");
			Assert.NotNull(StartTests.Line(@"\[view\] Engine speed \(rpm\): \d+(\.\d+)? \(\d+ points\)"));
			Assert.NotNull(StartTests.Line(@"\[bar\] Stop"));
		}

		[Fact]
		public void TappingNoOnTheGraphingTipTurnsEveryTipOffForLaterLaunches()
		{
			// Points at a port where nothing listens, so the launch ends in the connection-failure
			// alert.
			StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			// As on the first start of the app: the graphing tip not yet shown.
			typeof(WelmeBex.Mobile.Applications.Components.TipManager).GetField("graphingTipsShown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(WelmeBex.Mobile.Applications.Components.TipManager.Instance, false);
			// Reset together with the manager's field, so neither the running app nor its stored
			// preference counts the tip as shown.
			WelmeBex.Mobile.Applications.Preferences.Current.Tips.GraphingTipsShown = false;
			push(new GraphingController());
			Assert.Equal("1. [alert] Tip", Host.Screen()[0]);
			Host.Execute("tap No");
			// What a new process of the app reads: the preferences file as written.
			PreferenceStore stored = new PreferenceStore(PreferenceStore.Shared.FilePath);
			// Tapping No must have written all four tip keys as true to the preferences file.
			Assert.All(new[] { "DashboardTipsShown", "MapTipsShown", "MonitorTestsTipsShown", "GraphingTipsShown" }, key => Assert.True(stored.GetValueOrDefault(key, false), key));
		}

		[Fact]
		public void MessageLogListsCopiesDeletesAndMailsTheAppsLogEvents()
		{
			// Logged before launch, so both events are in the log file the screen lists. The
			// newline in the warning shows as a space in its row.
			Global.LogHandler.Log(LogLevels.WARNING, "Message log test:\nits detail");
			Global.LogHandler.Log(LogLevels.INFORMATION, "Message log kept");
			StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			push(new MessageLogView());
			Assert.NotNull(StartTests.Line(@"\[row\] [\d-]+ [\d:.]+ INFORMATION Message log kept"));

			tap(@"\[row\] .* WARNING Message log test: its detail");
			Assert.Equal("1. [alert] Copied", Host.Screen()[0]);
			// Copying puts the level, the message and a trailing newline on the pasteboard.
			// Newlines are normalised so the check holds on any host.
			Assert.Equal("WARNING\nMessage log test:\nits detail\n", UIPasteboard.General.String.Replace(Environment.NewLine, "\n"));
			Host.Execute("tap OK");

			Host.Execute("tap Export Log");
			Host.Execute("type 3 The trip meter stops");
			Host.Execute("tap OK");
			Assert.Equal("1. [title] New Message", Host.Screen()[0]);
			Host.Execute("tap Send");
			Host.Execute("tap OK");
			// Folders are ordered by name, and the last one holds the mail just sent.
			string sent = File.ReadAllText(Path.Combine(Directory.GetDirectories(MessageUI.MFMailComposeViewController.SentMailFolder).OrderBy(d => d).Last(), "mail.txt"));
			Assert.Contains("The trip meter stops", sent);
			Assert.Contains("[WARNING] Message log test:", sent);

			string row = Host.Screen().First(l => l.Contains("WARNING Message log test"));
			// Taps the line numbered one after the warning's row. The checks after it show this
			// deletes the event from the screen and from the log file, and keeps the other event.
			Host.Execute("tap " + (int.Parse(row.Substring(0, row.IndexOf('.'))) + 1));
			Assert.DoesNotContain(Host.Screen(), l => l.Contains("Message log test"));
			Assert.DoesNotContain("Message log test", File.ReadAllText(Global.LogHandler.FilePath));
			Assert.Contains("Message log kept", File.ReadAllText(Global.LogHandler.FilePath));
		}

		[Fact]
		public void TheItemsChosenInLoggingSetupAreTheColumnsOfTheNextDataLog()
		{
			this.adapter = Diagnostics.DiagnosticsTilesTests.LaunchConnected();
			push(new SettingsViewController());
			Host.Execute("tap Logging Setup");
			Host.Execute("tap Logged Items");
			// Vehicle speed is tapped first, yet the saved order, and so the log's columns, puts
			// Engine speed first.
			Host.Execute("tap Vehicle speed");
			Host.Execute("tap Engine speed");
			Host.Execute("back");
			Assert.NotNull(StartTests.Line(@"\[row\] Logged Items - 2 >"));
			// What the app reads as it starts again.
			WelmeBex.Mobile.PidValuesConfiguration saved = new WelmeBex.Mobile.PidValuesConfiguration(ApplicationPaths.ApplicationDataPath);
			saved.Load();
			Assert.Equal(new[] { "Engine speed", "Vehicle speed" }, saved.Select(item => item.Name));

			// The header holds the fixed date/time, position and elapsed-time columns, then each
			// logged item with its unit.
			Assert.Equal("DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm),Vehicle speed (km/h)", recordDataLog()[0]);
		}

		[Fact]
		public void WithCloudSyncOnAFinishedDataLogIsCopiedToDropboxAndWithItOffItIsNot()
		{
			string dropbox = Path.Combine(home, ".welmebex-dropbox", "CsvLogs");
			this.adapter = Diagnostics.DiagnosticsTilesTests.LaunchConnected();
			// Logs engine speed (PID 0x0C) so the recording has a value column.
			PIDs.Instance.LoggedItems.Add(new PIDLoggableItem(PID.Find(0x0C)));
			push(new SettingsViewController());
			Host.Execute("tap Backup & Restore");
			// The iCloud switch's preference has a hidden key: it is not kept, and CSV logs do not go to iCloud.
			Host.Execute("tap Sync CSV Logs: off");
			Assert.Equal("1. [alert] Preference Not Saved", Host.Screen()[0]);
			Host.Execute("tap OK");
			Host.Execute("tap Link Dropbox");
			// Linking shows the Dropbox switch. tap picks the last matching line, because the
			// iCloud switch has the same text.
			tap(@"\[switch\] Sync CSV Logs: off");
			Host.Execute("back");

			string[] synced = recordDataLog();
			// Exactly one copy, under the 01/0C folders, with the same lines as the local log.
			// Single fails on zero or more.
			string copy = Directory.GetFiles(Path.Combine(dropbox, "01", "0C")).Single();
			Assert.Equal(synced, File.ReadAllLines(copy));

			Host.Execute("tap Backup & Restore");
			// Turns sync off again.
			tap(@"\[switch\] Sync CSV Logs: on");
			Host.Execute("back");
			recordDataLog();
			// Still one file: the second log, recorded with sync off, was not copied.
			Assert.Single(Directory.GetFiles(dropbox, "*", SearchOption.AllDirectories));

			Host.Execute("tap Backup & Restore");
			Host.Execute("tap Unlink Dropbox");
			Assert.Equal("1. [alert] Dropbox", Host.Screen()[0]);
			Host.Execute("tap OK");
			Assert.NotNull(StartTests.Line(@"\[row\] Link Dropbox"));
		}

		[Fact]
		public void SettingsExportedToiCloudAreImportedFromItWhileSignedIn()
		{
			StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			push(new SettingsViewController());
			Directory.CreateDirectory(Path.Combine(home, ".welmebex-ios", "iCloud"));

			Host.Execute("tap Export Settings");
			Host.Execute("tap iCloud");
			Host.Execute("tap Preferences: on");
			Host.Execute("tap Export");
			Host.Execute("tap OK");
			// Export writes a single file to the iCloud Documents/Export folder. Single fails on
			// none or several.
			string exported = Directory.GetFiles(Path.Combine(home, ".welmebex-ios", "iCloud", "Documents", "Export")).Single();

			Host.Execute("tap Import Settings");
			Host.Execute("tap iCloud");
			// Chooses the exported file by its name in the file list.
			Host.Execute("tap " + Path.GetFileName(exported));
			Host.Execute("tap Done");
			Host.Execute("tap Preferences: on");
			Host.Execute("tap Import");
			Assert.Equal("1. [alert] Settings Imported", Host.Screen()[0]);
			Host.Execute("tap OK");
		}

		[Fact]
		public void TheFileChooserListsTheFileNamesAndHandsTheChosenPathToItsCaller()
		{
			StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			string[] logs = { "/logs/VIN1/2024-05-06_07-08-09.csv", "/logs/VIN1/2024-05-07_07-08-09.csv" };
			SimpleFileChooser chooser = new SimpleFileChooser(logs);
			string chosen = null;

			chooser.Show(UIApplication.SharedApplication.KeyWindow.RootViewController, false, (sender, e) => chosen = chooser.SelectedFile);
			// Rows show only the file names, and the second path starts checked.
			Assert.NotNull(StartTests.Line(@"\[row\] 2024-05-07_07-08-09.csv \(checked\)"));
			Host.Execute("tap 2024-05-06_07-08-09.csv");
			Host.Execute("tap Done");

			// Done hands the caller the full path, not the name shown in the row.
			Assert.Equal(logs[0], chosen);
		}
	}
}

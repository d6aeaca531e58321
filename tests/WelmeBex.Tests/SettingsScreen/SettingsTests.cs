/*
 * Each test launches the app on the host, pushes a new settings screen over its root navigation
 * controller and drives it through Host commands, reading the screen back as numbered lines of the
 * form "n. [kind] text". The constructor points the scan tool at a free port before any launch,
 * and Dispose disconnects and resets the host after every test, so each test in the "Host"
 * collection starts from a fresh launch. Outcomes are also checked on disk: the sent-mail folder,
 * the exported settings file, and the preferences file read by a new PreferenceStore.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Tests.Performance;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.DashboardManagement.Repository;
using Xunit;

namespace WelmeBex.Tests.SettingsScreen
{
	/// <summary>
	/// The settings screen (a row of the iPad menu, see iPadTests), opened over the app as launched, and its rows: the
	/// preferences, the export and import of the settings, the support mail; the General and Advanced preferences; the
	/// analytics of the screens.
	/// </summary>
	[Collection("Host")]
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each launch finds the tool pointed at a
		/// free port before the app starts connecting.
		/// </summary>
		public SettingsTests()
		{
			StartTests.PointAtAFreePort();
		}

		/// <summary>
		/// Runs after each test, whether or not it passed, so the next test starts with no
		/// connection and a reset host.
		/// </summary>
		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
		}

		/// <summary>
		/// The settings screen is pushed without animation, and RunPending then lets the queued UI
		/// work finish so Host.Screen shows the pushed screen rather than the launch screen.
		/// </summary>
		private static void open()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new SettingsViewController(), false);
			Host.RunPending();
		}

		[Fact]
		public void SettingsScreenShowsItsRowsAndTheMenuOffersTheExportAndImport()
		{
			open();
			// Assert.Equal compares the arrays element by element, so both the row order and the
			// numbering are checked.
			Assert.Equal(new[] { "1. [title] Settings", "2. [bar] <image Menu>", "3. [row] Preferences", "4. [row] Vehicles", "5. [row] Purchase Extras", "6. [row] User Defined PIDs", "7. [row] Supported PIDs", "8. [row] Logging Setup", "9. [row] Backup & Restore", "10. [row] Export Settings", "11. [row] Import Settings", "12. [row] Email Support", "13. [row] Information" }, Host.Screen());

			Host.Execute("tap Preferences");
			Assert.Equal("1. [title] Preferences", Host.Screen()[0]);
			Host.Execute("back");
			// The menu image opens an action sheet, and Cancel dismisses it.
			Host.Execute("tap <image Menu>");
			Assert.Equal(new[] { "1. [sheet] Settings", "2. [action] Cancel", "3. [action] Export Settings", "4. [action] Import Settings" }, Host.Screen());
			Host.Execute("tap Cancel");
		}

		[Fact]
		public void SupportMailReachesTheComposerWithTheAppLogAttached()
		{
			open();
			// A marker line written to the app log, so the attached log can be searched for it
			// after sending.
			Global.LogHandler.Log(LogLevels.INFORMATION, "Support mail test");
			Host.Execute("tap Email Support");
			// The composer opens after the app's 500 ms delay.
			Assert.True(PerformanceTests.WaitFor(@"\[title\] New Message"));
			Assert.Equal("1. [title] New Message", Host.Screen()[0]);
			Assert.Equal("4. [label] To: support@vehicle-diagnostics.example", Host.Screen()[3]);
			Assert.Equal("5. [label] Subject: Support Log", Host.Screen()[4]);
			Assert.Matches(@"^6\. \[label\] Attachments: iPhone-iOS17\.0\|WelmeBex [\d.]+_[\d-]+_[\d.]+\.log \(\d+ bytes\)$", Host.Screen()[5]);
			Assert.False(File.Exists(ErrorLogSupportWriter.SupportLogPath));

			Host.Execute("tap Send");
			Assert.NotNull(StartTests.Line(@"\[title\] Settings"));
			// Takes the last sent-mail folder by name and reads the mail text and its single .log
			// attachment from it.
			string sent = Directory.GetDirectories(MessageUI.MFMailComposeViewController.SentMailFolder).OrderBy(d => d).Last();
			Assert.Contains("Subject: Support Log", File.ReadAllText(Path.Combine(sent, "mail.txt")));
			Assert.Contains("Support mail test", File.ReadAllText(Directory.GetFiles(sent, "*.log").Single()));
		}

		[Fact]
		public void SettingsZipExportsAndImportsTheGraphSettingsButNotThePreferencesWhoseFileNameIsHidden()
		{
			open();
			string graphs = Path.Combine(ApplicationPaths.ApplicationDataPath, "GraphConfiguration.xml");
			Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
			File.WriteAllText(graphs, "<graphs />");
			// A snapshot of the data folder taken before the export, so the file the export
			// creates can be found by set difference later.
			string[] before = Directory.GetFiles(ApplicationPaths.ApplicationDataPath);

			// The first export runs with the Preferences switch in its default state, and the
			// second turns that switch on.
			Host.Execute("tap Export Settings");
			Host.Execute("tap Export");
			Assert.Equal(new[] { "1. [alert] Export Failed", "2. [message] Value cannot be null. (Parameter 'path2')", "3. [action] OK" }, Host.Screen());
			Host.Execute("tap OK");

			Host.Execute("tap Export Settings");
			Host.Execute("tap Preferences: on");
			Host.Execute("tap Export");
			Assert.StartsWith("2. [message] The settings were saved to Settings_", Host.Screen()[1]);
			Host.Execute("tap OK");
			// Single throws unless exactly one file appeared, so the export must have written
			// exactly one new file.
			string zip = Directory.GetFiles(ApplicationPaths.ApplicationDataPath).Except(before).Single();
			Assert.Equal(string.Empty, Path.GetExtension(zip));

			// The import lists the files with the settings zip extension: with it hidden, every file.
			File.WriteAllText(graphs, "<changed />");
			Host.Execute("tap Import Settings");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[row] GraphConfiguration.xml"));
			Host.Execute("tap " + Path.GetFileName(zip));
			Host.Execute("tap Done");
			Host.Execute("tap Preferences: on");
			Host.Execute("tap Import");
			Assert.Equal("1. [alert] Settings Imported", Host.Screen()[0]);
			Assert.StartsWith("2. [message] Graphing", Host.Screen()[1]);
			Host.Execute("tap OK");
			// The import restored the exported contents, replacing the "<changed />" written after
			// the export.
			Assert.Equal("<graphs />", File.ReadAllText(graphs));

			File.Delete(zip);
			File.Delete(graphs);
		}

		[Fact]
		public void EachCategoryChosenTakesItsFilesIntoTheZipOnceAndTheImportBringsThemBackIntoAFreshHome()
		{
			string documents = FileSystemService.UserDocumentsFolderPath;
			string home = Environment.GetEnvironmentVariable("HOME");
			string freshHome = Directory.CreateTempSubdirectory().FullName;
			DashboardDatabase dashboards = new DashboardDatabase(documents);
			// Adds a dashboard, its page and the logged items, so several categories have files of
			// their own to export.
			int id = dashboards.InsertDashboard("Exported", "Exported.vdk").Item.Id;
			new DashboardPage("Exported.vdk").Save();
			PIDs.Instance.LoggedItems.SaveRequired = true;
			PIDs.Instance.LoggedItems.Save();
			// The app's database (user-defined PIDs and saved vehicles) is made as first used.
			OBDSession.UnitOfWork.AdvancedUserPidRepository.GetAllAdvancedUserPids();
			// As the settings screen exports and imports with every switch but Preferences on.
			SettingsManager.Settings chosen = SettingsManager.Settings.All & ~SettingsManager.Settings.Preferences;
			// Calls SettingsManager directly, without the screen, with the same switches the
			// screen would pass.
			string zip = SettingsManager.ExportSettings(chosen);
			try
			{
				using (ZipArchive archive = ZipFile.OpenRead(zip))
					Assert.Single(archive.Entries, e => e.FullName == "WelmeBex.db");
				// The import runs with HOME set to an empty temporary directory, and each file is
				// then compared byte for byte between the documents folder and the application
				// data path.
				Environment.SetEnvironmentVariable("HOME", freshHome);
				SettingsManager.ImportSettings(zip, new SettingsImportOptions { SettingsToImport = chosen });
				foreach (string name in new[] { "WelmeBex.db", "PidValuesConfiguration.xml", "Dashboards.db", "Exported.vdk" })
					Assert.Equal(File.ReadAllBytes(Path.Combine(documents, name)), File.ReadAllBytes(Path.Combine(ApplicationPaths.ApplicationDataPath, name)));
			}
			finally
			{
				// Restores HOME first, so later tests see the original home even when an assertion
				// above has failed.
				Environment.SetEnvironmentVariable("HOME", home);
				dashboards.DeleteDashboard(id);
				File.Delete(Path.Combine(documents, "Exported.vdk"));
				File.Delete(zip);
				Directory.Delete(freshHome, true);
			}
		}

		[Fact]
		public void GeneralKeepsTheAutoDetectChoiceAndTellsThatPreferencesWithHiddenKeysAreNotKept()
		{
			open();
			try
			{
				Host.Execute("tap Preferences");
				Host.Execute("tap Action");
				Host.Execute("tap General");
				Host.Execute("tap Always");
				Host.Execute("tap Show Tips");
				Assert.Equal(new[] { "1. [alert] Preference Not Saved", "2. [message] Value cannot be null. (Parameter 'key')", "3. [action] OK" }, Host.Screen());
				Host.Execute("tap OK");
				Host.Execute("tap Done");
				// What a new process of the app reads: the preferences file as written.
				Assert.Equal("Always", new PreferenceStore(PreferenceStore.Shared.FilePath).GetValueOrDefault<string>("General.AutoDetect", null));

				Host.Execute("tap Action");
				Host.Execute("tap Advanced");
				Host.Execute("tap Disable J1850 Safe Mode");
				Assert.Equal("1. [alert] Preference Not Saved", Host.Screen()[0]);
				Host.Execute("tap OK");
			}
			finally
			{
				// Clears the stored AutoDetect choice, so later launches of the app do not read
				// the "Always" written here.
				PreferenceStore.Shared.Set<string>("General.AutoDetect", null);
			}
		}

		[Fact]
		public void AnalyticsAreConfiguredAtLaunchAndTheSettingsScreenSendsNothingWhileCollectionIsOff()
		{
			// Counts the analytics events recorded before the launch, so any event sent while
			// opening the settings screen shows up as a difference.
			int sent = Firebase.Analytics.Analytics.Events.Count;
			open();

			Assert.True(Firebase.Core.App.IsConfigured);
			Assert.NotNull(StartTests.Line(@"\[title\] Settings"));
			Assert.Equal(sent, Firebase.Analytics.Analytics.Events.Count);
		}
	}
}

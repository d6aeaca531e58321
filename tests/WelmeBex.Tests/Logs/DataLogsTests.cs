using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CoreGraphics;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// The iPad menu's Data Logs screen, opened on the host with the app connected to the adapter stand-in: recording
	/// a CSV log of the live values, opening a log (its graph, route and share preview), sharing it and deleting one.
	/// </summary>
	[Collection("Host")]
	public class DataLogsTests : IDisposable
	{
		/// <summary>
		/// Logs sit in one subfolder per vehicle under this folder. WriteLog uses the subfolder
		/// "VIN1".
		/// </summary>
		private static readonly string logsFolder = Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs");
		private AdapterServer adapter;

		public DataLogsTests()
		{
			// Deleted recursively, so "No Logs" and the single listed row below hold regardless of
			// earlier tests.
			if (Directory.Exists(logsFolder))
				Directory.Delete(logsFolder, true);
		}

		public void Dispose()
		{
			// Ends any CSV log still being written before the scan tool disconnects and the host
			// is reset.
			Vehicle.EndCSVLog();
			ScanTool.Instance.Disconnect();
			// Undoes the iPad idiom that a pad launch may have set, so the next launch is not
			// forced into it.
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			// As a new start of the app would have it, the iPad menu's first appearance asks again to register.
			typeof(MainViewControlleriPad).GetField("FirstAppearance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		private void OpenDataLogs()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new DataLogsView(), true);
		}

		/// <summary>
		/// A log as the app writes it: two positions, then a row without one; a row without an engine speed.
		/// </summary>
		private static string WriteLog()
		{
			// The file name is the log's timestamp, which the list shows with a space and colons
			// in place of its underscore and dashes.
			string path = Path.Combine(logsFolder, "VIN1", "2024-05-06_07-08-09.csv");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Rows one and two have a position and row three has none. Row two has no engine
			// speed. So engine speed has 2 values (800, 1500) and vehicle speed 3. The route has
			// two points whose centre is 48.101, 11.5015 and whose span is 0.002 by 0.003.
			File.WriteAllText(path, "DT,Latitude,Longitude,Altitude,Time (s),Engine speed (rpm),Vehicle speed (km/h)\n"
				+ "2024-05-06 07:08:09,48.1,11.5,,0,800,0\n"
				+ "2024-05-06 07:08:10,48.102,11.503,,1,,12\n"
				+ "2024-05-06 07:08:11,,,,2,1500,20\n");
			return path;
		}

		[Fact]
		public void RecordingWhileConnectedListsTheLogOfTheLiveValues()
		{
			this.OpenDataLogs();
			Assert.NotNull(StartTests.Line(@"\[row\] No Logs"));

			Host.Execute("tap Start");
			string path = Vehicle.CurrentCSVLogFile.CSVFilePath;
			Stopwatch watch = Stopwatch.StartNew();
			// Waits for the header plus two data rows, so lines[2] below holds a value read after
			// recording began.
			while (File.ReadAllLines(path).Length < 3 && watch.Elapsed < TimeSpan.FromSeconds(10))
				Host.Execute("wait 0.2");
			Assert.NotNull(StartTests.Line(@"\[bar\] Stop"));
			Host.Execute("tap Stop");

			string[] lines = File.ReadAllLines(path);
			Assert.StartsWith("DT,Latitude,Longitude,Altitude,Time (s),", lines[0]);
			// The engine speed column is found by its header name, not by a fixed position.
			int rpm = Array.IndexOf(lines[0].Split(','), "Engine speed (rpm)");
			Assert.True(double.Parse(lines[2].Split(',')[rpm], System.Globalization.CultureInfo.InvariantCulture) > 500, lines[2]);
			Assert.NotNull(StartTests.Line(@"\[bar\] Start"));
			Assert.NotNull(StartTests.Line(@"\[row\] " + CSVLogFile.ConvertTimeStampStringFromFilename(Path.GetFileNameWithoutExtension(path))));
			Host.Execute("wait 0.6");
			// No rows are added during 0.6 s after Stop, so recording really ended.
			Assert.Equal(lines.Length, File.ReadAllLines(path).Length);
		}

		[Fact]
		public void OpeningALogShowsItsGraphRouteAndSharePreview()
		{
			WriteLog();
			this.OpenDataLogs();

			Host.Execute("tap 2024-05-06 07:08:09");
			Assert.Equal("1. [title] Log Details", Host.Screen()[0]);
			// The details name the logged items.
			Assert.NotNull(StartTests.Line(@"\[row\] Engine speed \(rpm\) Vehicle speed \(km/h\)"));
			Host.Execute("tap View CSV");
			Assert.NotNull(StartTests.Line(@"\[row\] Distance units - km"));
			Assert.NotNull(StartTests.Line(@"\[row\] Time units - s"));
			// The row without an engine speed is left out of its values.
			Assert.NotNull(StartTests.Line(@"\[row\] Engine speed \(rpm\) - 2 values"));
			Host.Execute("tap Engine speed");
			Host.Execute("tap Vehicle speed");
			Host.Execute("tap Plot Graphs With Values");
			// The view shows each item's last value (1500 and 20) and its point count, which is
			// the row count of that column.
			Assert.NotNull(StartTests.Line(@"\[view\] 2024-05-06 07:08:09 \| Engine speed \(rpm\): 1500 \(2 points\) \| Vehicle speed \(km/h\): 20 \(3 points\)"));

			Host.Execute("back");
			Host.Execute("back");
			Host.Execute("tap Show route in Maps");
			// The centre and span are the two positions' midpoint and extent from WriteLog.
			Assert.NotNull(StartTests.Line(@"\[map\] map 48\.1010,11\.5015 span 0\.0020x0\.0030, 1 overlays, 0 annotations"));

			Host.Execute("back");
			Host.Execute("tap Share log");
			Assert.NotNull(StartTests.Line(@"\[label\] 2024-05-06 07:08:09 \(3\)"));
		}

		[Fact]
		public void SharingALogSavesItToTheLinkedDropboxAndTheToastSaysWhatHappened()
		{
			string path = WriteLog();
			// Where the upload is expected to land. It is compared below with the log's own text.
			string shared = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".welmebex-dropbox", "Share", Path.GetFileName(path));
			WelmeBex.Mobile.Applications.Preferences.ShowExportMessage.Value = true;
			Globals.DropboxManager.LinkDropboxAccount();
			this.OpenDataLogs();
			Host.Execute("tap 2024-05-06 07:08:09");

			Host.Execute("tap Share log");
			// The share button is tapped by its line number.
			Host.Execute("tap " + StartTests.Line(@"\[button\] 2024-05-06 07:08:09").Split('.')[0]);
			Assert.Equal(new[] { "1. [alert] OBD Fusion", "2. [message] If you are using this data", "3. [action] OK", "4. [action] Do not show again" }, Host.Screen());
			// "Do not show again" switches the note off, so the second share below goes straight
			// to the upload.
			Host.Execute("tap Do not show again");
			Assert.Equal(new[] { "1. [share] 2024-05-06_07-08-09.csv", "2. [action] Save to Dropbox", "3. [action] Close" }, Host.Screen());
			Assert.NotNull(StartTests.OpenTileUntil("Save to Dropbox", @"\[label\] Data has been uploaded to Dropbox"));
			Assert.Equal(File.ReadAllText(path), File.ReadAllText(shared));

			// Without a linked account the upload fails; the note stays off.
			WelmeBex.Mobile.Applications.Preferences.Current.Dropbox.UserToken = null;
			Host.Execute("tap Share log");
			Host.Execute("tap " + StartTests.Line(@"\[button\] 2024-05-06 07:08:09").Split('.')[0]);
			Assert.NotNull(StartTests.OpenTileUntil("Save to Dropbox", @"\[label\] There was an error uploading data to Dropbox"));
		}

		[Fact]
		public void TheExportNoteClosedWithOKShowsAgainOnTheNextShare()
		{
			WriteLog();
			WelmeBex.Mobile.Applications.Preferences.ShowExportMessage.Value = true;
			this.OpenDataLogs();
			Host.Execute("tap 2024-05-06 07:08:09");

			// Closing the note with OK leaves it on, so both passes show it.
			for (int share = 0; share < 2; share++)
			{
				Host.Execute("tap Share log");
				Host.Execute("tap " + StartTests.Line(@"\[button\] 2024-05-06 07:08:09").Split('.')[0]);
				Assert.Equal(new[] { "1. [alert] OBD Fusion", "2. [message] If you are using this data", "3. [action] OK", "4. [action] Do not show again" }, Host.Screen());
				Host.Execute("tap OK");
				Host.Execute("tap Close");
			}
		}

		[Fact]
		public void SavingALogToDropboxClosesTheShareSheet()
		{
			WriteLog();
			WelmeBex.Mobile.Applications.Preferences.ShowExportMessage.Value = false;
			this.OpenDataLogs();
			Host.Execute("tap 2024-05-06 07:08:09");
			Host.Execute("tap Share log");
			Host.Execute("tap " + StartTests.Line(@"\[button\] 2024-05-06 07:08:09").Split('.')[0]);
			Assert.Equal("1. [share] 2024-05-06_07-08-09.csv", Host.Screen()[0]);

			Host.Execute("tap Save to Dropbox");

			// Saving to Dropbox dismisses the share sheet and leaves the log details on top.
			Assert.Null(StartTests.Line(@"\[share\] .*"));
			Assert.NotNull(StartTests.Line(@"\[title\] Log Details"));
		}

		[Fact]
		public void OnAnIPadTheShareSheetPointsAtTheViewItIsSharedFromWhereverThatViewSits()
		{
			string path = WriteLog();
			WelmeBex.Mobile.Applications.Preferences.ShowExportMessage.Value = false;
			this.adapter = StartTests.LaunchPadConnected();
			UIViewController root = UIApplication.SharedApplication.KeyWindow.RootViewController;
			// A button away from its superview's origin.
			UIView button = new UIView(new CGRect(100, 200, 44, 30));
			root.View.AddSubview(button);

			FileShareHelper.Share(root, path, button);
			Host.RunPending();

			UIPopoverPresentationController popover = ((UIActivityViewController)root.PresentedViewController).PopoverPresentationController;
			Assert.Same(button, popover.SourceView);
			// The source rect is the button's own bounds at 0,0, not its frame at 100,200 in its
			// superview, so the popover's arrow points at the button wherever it sits.
			Assert.Equal(new[] { 0.0, 0.0, 44.0, 30.0 }, new[] { popover.SourceRect.X.Value, popover.SourceRect.Y.Value, popover.SourceRect.Width.Value, popover.SourceRect.Height.Value });
		}

		[Fact]
		public void SwipingALogAwayDeletesItsFile()
		{
			string path = WriteLog();
			this.OpenDataLogs();

			// The host's delete command swipes the row away.
			Host.Execute("delete 2024-05-06 07:08:09");

			Assert.False(File.Exists(path));
			Assert.Null(StartTests.Line(@"\[row\] 2024-05-06 07:08:09"));
		}

		[Fact]
		public void ALogStartedBeforeAnyValuesHasNoItemsOrUnits()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			File.WriteAllText(path, string.Empty);

			CSVLogFile log = CSVLogFile.FromPath(path);

			Assert.Empty(log.DataLogDimensions);
			// Concatenating the three units gives an empty string whether each is null or empty,
			// so all three are unset.
			Assert.Equal(string.Empty, log.TimeUnit + log.DistanceUnit + log.TemperatureUnit);
			File.Delete(path);
		}
	}
}

/*
 * Drives the live gauge dashboard through the Host screen driver. Each test launches the app
 * against an AdapterServer started with port 0, pushes a DashboardViewController over the home
 * screen, then reads the screen's numbered lines and taps or types by their text or number. The
 * constructor deletes every .vdk file and Dashboards.db from the data folder, so each test begins
 * from the default page. Dispose pops the dashboard, disconnects the ScanTool, clears IOS_IDIOM,
 * resets the Host and stops the adapter. Tests that check what is saved disconnect, reset the Host
 * and call open again within the same test, which reuses the adapter already started.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CoreGraphics;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Dashboards
{
	/// <summary>
	/// The live gauge dashboard (a row of the iPad menu): its default page of gauges on the car's values, pages added
	/// and switched, a gauge edited in its editor, and the active vehicle's dashboard list; each launch starts
	/// without dashboards.
	/// </summary>
	[Collection("Host")]
	public class DashboardTests : IDisposable
	{
		/// <summary>
		/// Set by open or by LaunchPadConnected, and kept across the relaunches within one test;
		/// Dispose stops it.
		/// </summary>
		private AdapterServer adapter;

		public DashboardTests()
		{
			// The folder is created first, because Directory.GetFiles throws when the folder is
			// missing, as it can be on a first run.
			Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
			// Dashboards.db is appended to the .vdk files found. File.Delete does nothing for a
			// file that does not exist, so a missing database raises no error.
			foreach (string file in Directory.GetFiles(ApplicationPaths.ApplicationDataPath, "*.vdk").Append(Path.Combine(ApplicationPaths.ApplicationDataPath, "Dashboards.db")))
				File.Delete(file);
		}

		public void Dispose()
		{
			// The dashboard goes off the screen, so it stops taking the live values.
			UIViewController root = UIApplication.SharedApplication.KeyWindow.RootViewController;
			// Both root kinds are handled. A navigation controller is popped to its root, and a
			// split view keeps only its first view controller, which drops any controller shown
			// beside it.
			if (root is UINavigationController)
				((UINavigationController)root).PopToRootViewController(false);
			else if (root is UISplitViewController)
				((UISplitViewController)root).ViewControllers = ((UISplitViewController)root).ViewControllers.Take(1).ToArray();
			// The scan is disconnected before Host.Reset, so no connection carries over into the
			// next launch.
			ScanTool.Instance.Disconnect();
			// Clearing IOS_IDIOM keeps an idiom set during one test from reaching the next.
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Launches the app, whose home screen connects to the car (the dashboards are kept for its VIN), and opens the
		/// dashboard over the home screen.
		/// </summary>
		private void open()
		{
			// The adapter starts once per test. A later open after Host.Reset points the
			// relaunched app at the same port and the same car, so dashboards kept for its VIN are
			// found again.
			if (this.adapter == null)
				this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new DashboardViewController(), false);
			// Half a second lets the pushed dashboard load its page and draw its gauges before the
			// caller reads the screen.
			Host.Execute("wait 0.5");
		}

		private static string[] gauges()
		{
			// Keeps only gauge views and the page indicator, and drops each line's number up to
			// the first space, so "4. [pages] page 1 of 1" becomes "[pages] page 1 of 1".
			return Host.Screen().Where(l => l.Contains("[view]") || l.Contains("[pages]")).Select(l => l.Substring(l.IndexOf(' ') + 1)).ToArray();
		}

		/// <summary>
		/// Taps the line whose text is exactly the text.
		/// </summary>
		private static void tapExactly(string text)
		{
			// Matching "] " plus the text at the line's end means a tap on "2" cannot hit a line
			// that ends in "12". First throws when no line matches.
			string line = Host.Screen().First(l => l.Substring(l.IndexOf(' ') + 1).EndsWith("] " + text));
			// The tap is given the line's number, which is the text before its first dot.
			Host.Execute("tap " + line.Substring(0, line.IndexOf('.')));
		}

		[Fact]
		public void TheDashboardsRowOpensTheDefaultPageWhoseGaugesTakeTheCarsValues()
		{
			// LaunchPadConnected returns the adapter it started, and the field keeps it so Dispose
			// can stop it.
			this.adapter = StartTests.LaunchPadConnected();
			// The pattern needs an engine speed with a nonzero first digit, so the wait lasts
			// until a live value has reached the gauge.
			Assert.NotNull(StartTests.OpenTileUntil("Dashboards", @"\[view\] Engine speed [1-9]\d*rpm \(needle at [\d.]+°\)"));
			string[] shown = gauges();
			// There are four lines: three gauges and the page indicator. Index 0, engine speed,
			// was already checked by the wait.
			Assert.Equal(4, shown.Length);
			Assert.StartsWith("[view] Vehicle speed ", shown[1]);
			Assert.Matches(@"^\[view\] Engine coolant temperature \d+ °C$", shown[2]);
			Assert.Equal("[pages] page 1 of 1", shown[3]);
			Assert.DoesNotContain(Host.Screen(), l => l.EndsWith("[label] Disconnected"));
		}

		[Fact]
		public void APageAddedFromTheMenuIsShownAndThePageDotsSwitchBetweenThePages()
		{
			open();
			// The regex cuts each gauge line after its label, at a space followed by a digit or
			// minus sign, because live values vary. For example "[view] Engine speed 812rpm"
			// becomes "[view] Engine speed". The pages line does not match and stays whole.
			Assert.Equal(new[] { "[view] Engine speed", "[view] Vehicle speed", "[view] Engine coolant temperature", "[pages] page 1 of 1" }, gauges().Select(l => Regex.Replace(l, @"^(\[view\] \D+) -?\d.*$", "$1")));

			Host.Execute("tap Menu");
			// The action sheet fills the whole screen, so it is compared line for line, numbers
			// included.
			Assert.Equal(new[] { "1. [sheet] Custom Action", "2. [action] Manage Dashboards", "3. [action] Current Displays", "4. [action] Calibrate Device (Dial/Gauges)", "5. [action] Add Display", "6. [action] Delete Current Page", "7. [action] Cancel" }, Host.Screen());
			Host.Execute("tap Add Display");
			Host.Execute("wait 0.5");
			Assert.Equal("[pages] page 2 of 2", gauges()[3]);
			// The count stays at four after the add, so the added page brought no gauge view
			// lines.
			Assert.Equal(4, gauges().Length);
			// Tapping the indicator while it shows page 2 of 2 moves it to page 1 of 2.
			Host.Execute("tap page 2 of 2");
			Assert.Equal("[pages] page 1 of 2", gauges()[3]);
		}

		[Fact]
		public void BouncingThePagesPastTheirLeftEdgeKeepsTheFirstPageShown()
		{
			open();
			// The dashboard is the top of the root navigation controller, and the first
			// UIScrollView among its subviews holds the pages.
			UIViewController dashboard = ((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;
			UIScrollView pages = dashboard.View.Subviews.OfType<UIScrollView>().First();
			// An offset one full width left of the first page is where a bounce past the left edge
			// leaves the scroll view. After the wait, engine speed must still be the first gauge.
			pages.ContentOffset = new CGPoint(-pages.Bounds.Width, 0);
			Host.Execute("wait 0.5");
			Assert.StartsWith("[view] Engine speed ", gauges()[0]);
		}

		[Fact]
		public void AGaugeEditedKeepsItsParameterRangeAndDecimalsAfterARestart()
		{
			open();
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			// Current Displays lists each gauge as its label, a dash and its view kind. Tapping a
			// row opens that gauge's edit sheet.
			Host.Execute("tap Engine speed - RadialGauge");
			Assert.Equal(new[] { "1. [sheet] Edit RadialGaugeView", "2. [action] Configuration", "3. [action] Location", "4. [action] Replace Gauge", "5. [action] Cancel" }, Host.Screen());
			Host.Execute("tap Configuration");
			Host.Execute("tap Selected Sensor or PID");
			Host.Execute("tap Throttle position");
			Assert.NotNull(StartTests.Line(@"\[row\] PID - 0111"));
			Host.Execute("back");
			Host.Execute("back");
			// The Custom Maximum field is found by its current text of 8000, and typed into by its
			// line number, the part before the first dot.
			Host.Execute("type " + StartTests.Line(@"\[field\] Custom Maximum: 8000").Split('.')[0] + " 100");
			Host.Execute("tap Display Calculations");
			Host.Execute("tap Num decimals");
			// tapExactly picks the option whose whole text is 2, not one that only ends in 2.
			tapExactly("2");
			Host.Execute("back");
			Host.Execute("back");
			Host.Execute("back");
			Host.Execute("wait 0.5");
			Assert.StartsWith("[view] Throttle position ", gauges()[0]);

			// Disconnect and Host.Reset end the app. open then relaunches it against the same
			// adapter, so from here on the gauge can only come back from the saved .vdk file.
			ScanTool.Instance.Disconnect();
			Host.Reset();
			open();
			Assert.Matches(@"^\[view\] Throttle position \d+\.\d% ", gauges()[0]);
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			Host.Execute("tap Throttle position - RadialGauge");
			Host.Execute("tap Configuration");
			// The editor must read back the chosen parameter, the maximum of 100 and the 2
			// decimals, all loaded after the restart.
			Assert.NotNull(StartTests.Line(@"\[row\] Selected Sensor or PID - Throttle position >"));
			Assert.NotNull(StartTests.Line(@"\[field\] Custom Maximum: 100"));
			Host.Execute("tap Display Calculations");
			Assert.NotNull(StartTests.Line(@"\[row\] Num decimals - 2 >"));
		}

		[Fact]
		public void AnUnreadableDashboardFileIsKeptWhenTheEditorCloses()
		{
			open();
			// Single throws unless the default page wrote exactly one .vdk file.
			string file = Directory.GetFiles(ApplicationPaths.ApplicationDataPath, "*.vdk").Single();
			string text = File.ReadAllText(file);
			// Half the text, rewritten with Encoding.Unicode, is no longer a whole dashboard file.
			// After the relaunch only the page indicator is shown, with no gauge.
			string cut = text.Substring(0, text.Length / 2);
			File.WriteAllText(file, cut, System.Text.Encoding.Unicode);

			ScanTool.Instance.Disconnect();
			Host.Reset();
			open();
			Assert.Equal(new[] { "[pages] page 1 of 1" }, gauges());
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			// Closing the editor with Done must not write over the unreadable file.
			Host.Execute("tap Done");
			Host.Execute("wait 0.5");
			// ReadAllText detects the UTF-16 byte order mark that WriteAllText wrote, so the file
			// is compared with the cut text as text.
			Assert.Equal(cut, File.ReadAllText(file));
		}

		[Fact]
		public void DoneAndCancelCloseTheGaugeEditorsScreens()
		{
			open();
			// Each entry names a gauge row, an action from its edit sheet, and the bar button that
			// closes the screen that action opens. Each pass checks that the button disappears and
			// the dashboard's Menu returns.
			foreach (string[] steps in new[] { new[] { "Engine speed - RadialGauge", "Configuration", "Done" }, new[] { "Engine coolant temperature - DigitalGauge", "Configuration", "Cancel" }, new[] { "Vehicle speed - RadialGauge", "Location", "Done" }, new[] { "Vehicle speed - RadialGauge", "Replace Gauge", "Cancel" } })
			{
				Host.Execute("tap Menu");
				Host.Execute("tap Current Displays");
				Host.Execute("tap " + steps[0]);
				Host.Execute("tap " + steps[1]);
				Assert.NotNull(StartTests.Line(@"\[bar\] " + steps[2]));
				Host.Execute("tap " + steps[2]);
				Host.Execute("wait 0.5");
				Assert.Null(StartTests.Line(@"\[bar\] " + steps[2]));
				Assert.NotNull(StartTests.Line(@"\[bar\] Menu"));
			}
			// Closing without changes leaves all three gauges and the indicator.
			Assert.Equal(4, gauges().Length);
		}

		[Fact]
		public void LeavingReplaceGaugeWithoutAParameterKeepsTheGauge()
		{
			open();
			DashboardPage page = DashboardManager.Instance.Dashboards[0];
			// The first gauge is turned into an ArcGauge through DashboardManager before the
			// editor is opened.
			DashboardManager.Instance.ChangeDashboardItemGauge(page.GetDashboardItems()[0], new WelmeBex.Mobile.Applications.Gauges.ArcGaugeConfiguration(), page);
			Host.Execute("wait 0.5");
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			Assert.NotNull(StartTests.Line(@"\[row\] Engine speed - ArcGauge"));
			Host.Execute("tap Engine speed - ArcGauge");
			Host.Execute("tap Replace Gauge");
			// Replace Gauge is left by back without picking a parameter.
			Host.Execute("back");
			Host.Execute("wait 0.5");
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			// The row must still read ArcGauge, and no DigitalGauge row may appear for engine
			// speed.
			Assert.Null(StartTests.Line(@"\[row\] Engine speed - DigitalGauge"));
			Assert.NotNull(StartTests.Line(@"\[row\] Engine speed - ArcGauge"));
		}

		[Fact]
		public void AGaugeSentToTheBackIsShownBehindTheOthersAsItIsSaved()
		{
			open();
			DashboardPage page = DashboardManager.Instance.Dashboards[0];
			// SentToBack moves the coolant gauge, third in item order, to the back, and Save
			// writes that order. In UIKit the backmost subview comes first, so the coolant gauge
			// is listed first.
			page.SentToBack(page.GetDashboardItems()[2]);
			page.Save();
			Host.Execute("wait 0.5");
			Assert.StartsWith("[view] Engine coolant temperature ", gauges()[0]);

			ScanTool.Instance.Disconnect();
			Host.Reset();
			open();
			// After the relaunch the coolant gauge is still first, so the order came back from the
			// saved file.
			Assert.StartsWith("[view] Engine coolant temperature ", gauges()[0]);
		}

		[Fact]
		public void ThePageShownCanBeDeletedAfterTheEditorWasClosed()
		{
			open();
			Host.Execute("tap Menu");
			Host.Execute("tap Current Displays");
			// Current Displays is opened and closed first, because the delete must still work
			// after the editor has been shown.
			Host.Execute("tap Done");
			Host.Execute("tap Menu");
			Host.Execute("tap Delete Current Page");
			Host.Execute("tap Yes");
			Host.Execute("wait 0.5");
			// Once its only page is deleted, the manager holds no dashboards, and the Menu bar
			// button must still be shown.
			Assert.Equal(0, DashboardManager.Instance.DashboardCount);
			Assert.NotNull(StartTests.Line(@"\[bar\] Menu"));
		}

		[Fact]
		public void TheListAddsSavesACopyUnderANameRefusingAnEmptyOneAndDeletesADashboard()
		{
			open();
			Host.Execute("tap Menu");
			Host.Execute("tap Manage Dashboards");
			Host.Execute("tap New Dashboard");
			Host.Execute("tap Save Current Dashboard As...");
			// The third screen line is the name field, filled in with the shown dashboard's name
			// plus Copy.
			Assert.Equal("3. [field] UntitledDashboard Copy", Host.Screen()[2]);
			Host.Execute("type 3  ");
			Host.Execute("tap Save");
			Assert.Equal(new[] { "1. [alert] Save Dashboard As", "2. [message] A dashboard needs a name.", "3. [action] OK" }, Host.Screen());
			Host.Execute("tap OK");
			Host.Execute("tap Save Current Dashboard As...");
			Host.Execute("type 3 Track");
			Host.Execute("tap Save");
			// The New Dashboard tapped earlier appears as Dashboard 2 with no gauges and is
			// deleted here. That leaves the first dashboard and Track, which is the one shown.
			Host.Execute("delete Dashboard 2 - 0 gauges");
			Assert.Equal(new[] { "[row] UntitledDashboard - 3 gauges", "[row] Track - 3 gauges (shown)" }, Host.Screen().Where(l => l.Contains("gauges")).Select(l => l.Substring(l.IndexOf(' ') + 1)));

			ScanTool.Instance.Disconnect();
			Host.Reset();
			open();
			Host.Execute("tap Menu");
			Host.Execute("tap Manage Dashboards");
			// After a relaunch both dashboards and their gauge counts come back from storage.
			Assert.Equal(new[] { "[row] UntitledDashboard - 3 gauges", "[row] Track - 3 gauges (shown)" }, Host.Screen().Where(l => l.Contains("gauges")).Select(l => l.Substring(l.IndexOf(' ') + 1)));
			Host.Execute("tap UntitledDashboard - 3 gauges");
			Assert.Equal("[pages] page 1 of 2", gauges().Last());
		}
	}
}

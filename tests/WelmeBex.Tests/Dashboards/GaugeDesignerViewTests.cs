/*
 * Tests the Gauge Designer and the gauge views. Each test instance gets its own random folder
 * under the temp path, and Dispose deletes that folder after it disconnects and resets the Host.
 * Screen tests launch the app, close the connection failure, push a GaugeDesignerView over that
 * folder, and work it by tapping and typing into numbered screen lines. View tests build a
 * RadialGaugeView or DigitalGaugeView directly and read its screen lines or accessibility label.
 * Private drawing members are reached by reflection. Configuration tests write ToXml into an
 * XmlDocument and read it back with FromXml under a given culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CoreGraphics;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.Dashboards
{
	/// <summary>
	/// The Gauge Designer (the iPad menu's): the gauge templates saved under the data folder, the radial and digital
	/// designers that make and change them, and the gauge views that show a value.
	/// </summary>
	[Collection("Host")]
	public class GaugeDesignerViewTests : System.IDisposable
	{
		/// <summary>
		/// A new random name for each test instance, so templates saved by one test are never
		/// listed by another. Dispose deletes the folder only if it exists, because a test may
		/// never write to it.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// Launches the app and opens the Gauge Designer over the templates of the folder.
		/// </summary>
		private static void openGaugeDesigner(string folder)
		{
			Host.Launch("AppDelegate");
			// The connection failure notice is closed before the designer is pushed, so the
			// designer is the top screen.
			StartTests.CloseConnectionFailure();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new GaugeDesignerView(folder), false);
			// RunPending runs the host's queued work, so the designer's lists are loaded before
			// the screen is read.
			Host.RunPending();
		}

		/// <summary>
		/// Types the text into the field of the screen's line that shows label (the nth such line from 0).
		/// </summary>
		private static void type(string label, string text, int nth = 0)
		{
			// nth counts, from 0, the lines that contain the label, for screens that show it more
			// than once. ElementAt throws when there are too few.
			string line = Host.Screen().Where(l => l.Contains(label)).ElementAt(nth);
			Host.Execute("type " + line.Substring(0, line.IndexOf('.')) + " " + text);
		}

		[Fact]
		public void ListsTheSavedRadialTemplatesByNameAndSaysWhenThereIsNoDigitalOne()
		{
			SGaugeStyleTemplateHelper.SaveRadialTemplate(this.folder, "Sport", new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain));
			SGaugeStyleTemplateHelper.SaveRadialTemplate(this.folder, "classic", new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain));
			openGaugeDesigner(this.folder);

			// The rows come out as classic then Sport. That is the order of a case-insensitive or
			// culture compare, not an ordinal one, where uppercase S sorts before lowercase c.
			Assert.Equal(new[] { "[title] Gauge Designer", "[back] Back", "[header] Radial Templates", "[row] New Radial Template", "[row] classic", "[row] Sport",
				"[header] Digital Templates", "[row] New Digital Template", "[row] No saved templates" }, Host.Screen().Select(l => l.Substring(l.IndexOf(' ') + 1)));
		}

		[Fact]
		public void StylesChangedInTheDesignersAreSavedAsTemplatesThatLoadBackAfterARestart()
		{
			openGaugeDesigner(this.folder);
			Host.Execute("tap New Radial Template");
			Host.Execute("tap Frame");
			type("Inner Background", "#FF8000FF");
			Host.Execute("tap Range");
			Host.Execute("tap Add Range");
			// Add Range makes Range 1, and its start is given a fractional value so the round trip
			// must keep the decimals.
			type("Range 1 Start", "12.5");
			Host.Execute("tap MENU");
			Host.Execute("tap Save as New Template");
			// Yes confirms the save as a new template, and CANCEL then leaves the designer for the
			// list.
			Host.Execute("tap Yes");
			Host.Execute("tap CANCEL");
			Host.Execute("tap New Digital Template");
			type("Bevel Width", "1.5");
			Host.Execute("tap MENU");
			Host.Execute("tap Save as New Template");
			Host.Execute("tap Yes");
			Host.Execute("tap CANCEL");
			Assert.Equal(2, Host.Screen().Count(l => l.Contains("[row] User Template ")));

			// Only the Host is reset, not the folder. The relaunched designer reads the same
			// folder, so every value checked below comes from the saved files.
			Host.Reset();
			openGaugeDesigner(this.folder);
			// The text tap takes the first User Template row, which is the radial one, because
			// radial templates are listed above digital ones.
			Host.Execute("tap User Template");
			Host.Execute("tap Frame");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[field] Inner Background: #FF8000FF"));
			Host.Execute("tap Range");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[field] Range 1 Start: 12.5"));
			Host.Execute("tap CANCEL");
			// The last User Template row is the digital template. It is tapped by line number
			// because its text begins the same way as the radial row's.
			string digital = Host.Screen().Last(l => l.Contains("[row] User Template "));
			Host.Execute("tap " + digital.Substring(0, digital.IndexOf('.')));
			Assert.Contains(Host.Screen(), l => l.EndsWith("[field] Bevel Width: 1.5"));
		}

		[Fact]
		public void TheRadialDesignerKeepsTheChosenPropertyTabAcrossALayoutPass()
		{
			openGaugeDesigner(this.folder);
			Host.Execute("tap New Radial Template");
			Host.Execute("tap Range");
			// The designer is the top of a navigation controller presented over the root.
			// ViewWillLayoutSubviews runs on the main thread, as a layout pass would run it, and
			// the Range tab and its button must still be shown afterwards.
			var designer = ((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController.PresentedViewController).TopViewController;
			designer.InvokeOnMainThread(designer.ViewWillLayoutSubviews);

			Assert.Contains(Host.Screen(), l => l.EndsWith("[segment] Range (selected)"));
			Assert.Contains(Host.Screen(), l => l.EndsWith("[button] Add Range"));
		}

		[Fact]
		public void AGaugeShowsAPidsValueWithItsDecimalsAndTheRadialNeedleFollowsItsFilter()
		{
			PID engineSpeed = PID.Find(0x0C);
			// 0x1AF8 is 6904, and engine speed counts a quarter rpm per unit, so the value is 1726
			// rpm. The digital gauge shows it with one decimal as 1726.0.
			double value = engineSpeed.Decode(Convert.FromHexString("1AF8"));
			var radial = new RadialGaugeView(null, new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark))
				{ Title1 = engineSpeed.Label, Title2 = engineSpeed.DisplayUnits, MaximumValue = 8000 }, new PanelLayoutLocation()) { Smoothing = DashboardGaugeSmoothing.Low };
			var digital = new DigitalGaugeView(null, new DigitalGaugeConfiguration(new SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle.Dark))
				{ Title1 = engineSpeed.Label, Title2 = engineSpeed.DisplayUnits, NumDecimals = NumberOfDecimals.One }, new PanelLayoutLocation()) { CurrentValue = value };
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			UIApplication.SharedApplication.KeyWindow.AddSubview(radial);
			UIApplication.SharedApplication.KeyWindow.AddSubview(digital);

			// Each frame the value is given again and the filter (pole 0.2) moves the needle 80 % of the way on.
			radial.CurrentValue = value;
			radial.Invalidate();
			// The radial view was added first, so its line is the second to last. Its first frame
			// moves from 0 to 1380.8, shown as 1381. The angles match 0.0225° per rpm, so 1380.8
			// gives 31.1°.
			Assert.EndsWith("[view] Engine speed 1381rpm (needle at 31.1°)", Host.Screen()[Host.Screen().Count - 2]);
			radial.CurrentValue = value;
			radial.Invalidate();
			// The second frame moves from 1380.8 by 0.8 × 345.2 to 1656.96, shown as 1657 at
			// 37.3°. The digital view takes the value at once.
			Assert.EndsWith("[view] Engine speed 1657rpm (needle at 37.3°)", Host.Screen()[Host.Screen().Count - 2]);
			Assert.EndsWith("[view] Engine speed 1726.0 rpm", Host.Screen().Last());
		}

		[Fact]
		public void ARadialGaugesMinAndMaxMarksTakeTheLowestAndHighestReadings()
		{
			var radial = new RadialGaugeView(null, new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark)) { MaximumValue = 8000 }, new PanelLayoutLocation());
			// ResetMinMax clears the marks first. Each Invalidate takes one reading, so the four
			// readings give a low of 1000 and a high of 3000.
			radial.ResetMinMax();
			foreach (double reading in new[] { 2000, 3000, 1000, 2500 })
			{
				radial.CurrentValue = reading;
				radial.Invalidate();
			}
			radial.CurrentValue = 2500;

			Assert.EndsWith("Minimum: 1000 Maximum: 3000", radial.AccessibilityLabel);
		}

		[Fact]
		public void ARadialGaugesTicksAndLabelsSitTheirLengthInPointsInsideTheRing()
		{
			var radial = new RadialGaugeView(null, new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark)) { MaximumValue = 8000 }, new PanelLayoutLocation());
			// A ring 300 x 200 at (10, 20); at angle 0 its rim is at (310, 120). A tick 10 long, its label 25 inside the rim.
			object[] arguments = { new CGRect(10, 20, 300, 200), 0f, (nfloat)10, (nfloat)25, null, null, null };

			// getPointsOnEllipse is private and is invoked by reflection. Its last three
			// parameters are out points, which Invoke writes back into the arguments array from
			// index 4 on.
			typeof(RadialGaugeView).GetMethod("getPointsOnEllipse", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(radial, arguments);

			// The rim is at (310, 120). The tick end is 10 inside it at (300, 120), and the label
			// is 25 inside at (285, 120), all on one horizontal line at angle 0.
			Assert.Equal(new[] { 310.0, 120.0, 300.0, 120.0, 285.0, 120.0 }, arguments.Skip(4).Cast<CGPoint>().SelectMany(p => new[] { p.X.Value, p.Y.Value }));
		}

		[Fact]
		public void ARadialGaugesBackgroundIsDrawnAgainAfterItsConfigurationChanges()
		{
			var configuration = new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark)) { MaximumValue = 8000 };
			var radial = new RadialGaugeView(null, configuration, new PanelLayoutLocation());
			// A 200 x 200 CGLayer supplies a context that drawBackground can draw into without a
			// screen.
			CGContext context = CGLayer.Create(null, new CGSize(200, 200)).Context;
			MethodInfo drawBackground = typeof(RadialGaugeView).GetMethod("drawBackground", BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo backgroundLayer = typeof(RadialGaugeView).GetField("backgroundLayer", BindingFlags.NonPublic | BindingFlags.Instance);
			drawBackground.Invoke(radial, new object[] { context, (nfloat)1 });
			object drawn = backgroundLayer.GetValue(radial);

			configuration.MaximumValue = 100;
			drawBackground.Invoke(radial, new object[] { context, (nfloat)1 });

			// drawBackground keeps its drawing in the private backgroundLayer field. After
			// MaximumValue changes, the second call must leave a new layer object there, not the
			// first one.
			Assert.NotSame(drawn, backgroundLayer.GetValue(radial));
		}

		[Fact]
		public void AGaugeConfigurationKeepsItsBuiltInStyleRangeTitlesAndDecimalsInTheDashboardFile()
		{
			var configuration = new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain))
				{ Title1 = "Speed", Title2 = "km/h", MinimumValue = -20, MaximumValue = 240.5, NumDecimals = NumberOfDecimals.Two };
			var document = new XmlDocument();
			// The writer appends to the empty document. The using block closes it, which commits
			// the written nodes, so DocumentElement is then the root that ToXml wrote.
			using (XmlWriter writer = document.CreateNavigator().AppendChild())
				configuration.ToXml(writer, CultureInfo.InvariantCulture);

			var loaded = new RadialGaugeConfiguration();
			loaded.FromXml(document.DocumentElement, CultureInfo.InvariantCulture);

			Assert.Equal((int)SGaugeRadialBuiltInStyle.Plain, (int)loaded.Style);
			// Two decimals come back as the format string 0.00. Style is compared as int, on the
			// same footing as the built-in style value.
			Assert.Equal(new object[] { "Speed", "km/h", -20.0, 240.5, "0.00" }, new object[] { loaded.Title1, loaded.Title2, loaded.MinimumValue, loaded.MaximumValue, loaded.ValueDecimalPlaceFormat });
		}

		[Fact]
		public void AGaugesFractionalRangeLoadsBackFromTheDashboardFileUnderACommaDecimalCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE uses a comma as its decimal separator, and the finally block restores the
			// previous culture so later tests in the process keep theirs.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				var configuration = new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain)) { MinimumValue = -20.25, MaximumValue = 240.5 };
				var document = new XmlDocument();
				using (XmlWriter writer = document.CreateNavigator().AppendChild())
					configuration.ToXml(writer, CultureInfo.CurrentCulture);

				var loaded = new RadialGaugeConfiguration();
				loaded.FromXml(document.DocumentElement, CultureInfo.CurrentCulture);

				// With the same culture given to ToXml and FromXml, the fractional bounds -20.25
				// and 240.5 must load back exactly.
				Assert.Equal(new[] { -20.25, 240.5 }, new[] { loaded.MinimumValue, loaded.MaximumValue });
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}

/*
 * Checks that gauge style templates survive a trip to disk: each test builds a style, saves it
 * with SGaugeStyleTemplateHelper into a fresh random folder under the temp path, and reads the
 * file back into a new style object. The file's path is the folder joined with the style type's
 * TEMPLATE_PATH, the template name and its TEMPLATE_SUFFIX. The digital test then deletes the
 * template, while the radial test saves the loaded style under a second name and requires both
 * files' text to be equal.
 */
using System.Globalization;
using System.IO;
using UIKit;
using WelmeBex.Mobile.Applications.Gauges;
using Xunit;

namespace WelmeBex.Tests.Dashboards
{
	/// <summary>
	/// Gauge style templates: saved as XML files under the application data folder and read back.
	/// </summary>
	public class GaugeTemplateTests
	{
		[Fact]
		public void ASavedDigitalTemplateLoadsBackWithItsColoursNumbersAndSwitchesAndDeleteRemovesIt()
		{
			// A random folder per test keeps runs from seeing each other's templates; it is
			// deleted recursively once the assertions pass.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var style = new SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle.Dark);
			var frame = new SGaugeDigitalFrameStyle();
			// The frame is first read from an empty root element; only the three properties set
			// after it are checked on load.
			frame.FromXml(new System.Xml.XmlDocument().CreateElement("root"), CultureInfo.InvariantCulture);
			frame.InnerBackgroundColor = UIColor.FromRGBA(1f, 0.5f, 0f, 1f);
			frame.BevelWidth = 2.5f;
			frame.GlassEffect = true;
			style.Frame = frame;

			SGaugeStyleTemplateHelper.SaveDigitalTemplate(folder, "Mine", style);
			string file = Path.Combine(folder, SGaugeDigitalStyle.TEMPLATE_PATH + "Mine" + SGaugeDigitalStyle.TEMPLATE_SUFFIX);
			var loaded = new SGaugeDigitalStyle();
			loaded.Load(file);

			// The green channel saved as 0.5 comes back as 0.502, so the expected string holds the
			// loaded value, not the one set.
			Assert.Equal("UIColor(1, 0.502, 0, 1)", loaded.Frame.InnerBackgroundColor.ToString());
			Assert.Equal(2.5f, loaded.Frame.BevelWidth);
			Assert.True(loaded.Frame.GlassEffect);
			SGaugeStyleTemplateHelper.DeleteDigitalTemplate(folder, "Mine");
			Assert.False(File.Exists(file));
			Directory.Delete(folder, true);
		}

		[Fact]
		public void ARadialTemplateLoadedAndSavedAgainKeepsItsTicksLabelsAndNeedleWithItsKnob()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var style = new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain);
			style.Axis = new SGaugeAxisStyle
			{
				MinorTicks = new SGaugeAxisTickSyle { Width = 1, Length = 5 },
				MajorTicks = new SGaugeAxisTickSyle { Width = 2.5f, Length = 12 },
				TickLabels = new SGaugeAxisTickLabelStyle { Visible = true, FontScale = 0.8f },
				Baseline = new SGaugeAxisBaselineStyle { Position = 0.9f, Width = 3 },
			};
			style.Needle = new SGaugeRadialNeedleStyle { Visible = true, Length = 0.8f, Width = 4, StartingLength = 0.1f, BorderWidth = 1, KnobRadius = 7, KnobBorderWidth = 1.5f };
			style.UseBoldFont = true;

			SGaugeStyleTemplateHelper.SaveRadialTemplate(folder, "First", style);
			var loaded = new SGaugeRadialStyle();
			loaded.Load(Path.Combine(folder, SGaugeRadialStyle.TEMPLATE_PATH + "First" + SGaugeRadialStyle.TEMPLATE_SUFFIX));
			SGaugeStyleTemplateHelper.SaveRadialTemplate(folder, "Second", loaded);

			string first = File.ReadAllText(Path.Combine(folder, SGaugeRadialStyle.TEMPLATE_PATH + "First" + SGaugeRadialStyle.TEMPLATE_SUFFIX));
			// The major ticks' 2.5 must be written with a dot as decimal separator, as the file is
			// read back in any culture.
			Assert.Contains("<Ticks Width=\"2.5\" Length=\"12\" />", first);
			Assert.True(loaded.Needle.Visible);
			Assert.Equal(new[] { 0.8f, 4, 0.1f, 1, 7 }, new[] { loaded.Needle.Length, loaded.Needle.Width, loaded.Needle.StartingLength, loaded.Needle.BorderWidth, loaded.Needle.KnobRadius });
			// Equal text for the first and second files shows that loading keeps every written
			// value, not only those asserted above.
			Assert.Equal(first, File.ReadAllText(Path.Combine(folder, SGaugeRadialStyle.TEMPLATE_PATH + "Second" + SGaugeRadialStyle.TEMPLATE_SUFFIX)));
			Directory.Delete(folder, true);
		}
	}
}

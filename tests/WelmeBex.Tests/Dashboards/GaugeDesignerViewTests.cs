using System.IO;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.Dashboards
{
	/// <summary>
	/// The iPad menu's Gauge Designer screen (its plainest form): the gauge templates saved under the data folder.
	/// </summary>
	[Collection("Host")]
	public class GaugeDesignerViewTests : System.IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (Directory.Exists(this.folder))
				Directory.Delete(this.folder, true);
		}

		[Fact]
		public void ListsTheSavedRadialTemplatesByNameAndSaysWhenThereIsNoDigitalOne()
		{
			SGaugeStyleTemplateHelper.SaveRadialTemplate(this.folder, "Sport", new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain));
			SGaugeStyleTemplateHelper.SaveRadialTemplate(this.folder, "classic", new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Plain));
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();

			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new GaugeDesignerView(this.folder), false);
			Host.RunPending();

			Assert.Equal(new[] { "[title] Gauge Designer", "[back] Back", "[header] Radial Templates", "[row] classic", "[row] Sport",
				"[header] Digital Templates", "[row] No saved templates" }, Host.Screen().Select(l => l.Substring(l.IndexOf(' ') + 1)));
		}
	}
}

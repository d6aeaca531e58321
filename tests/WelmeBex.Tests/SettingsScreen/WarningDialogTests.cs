using System;
using System.IO;
using System.Text.Json;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using Xunit;

namespace WelmeBex.Tests.SettingsScreen
{
	/// <summary>
	/// A warning's "don't show again", as the warning dialog keeps it in the user defaults.
	/// </summary>
	[Collection("Host")]
	public class WarningDialogTests : IDisposable
	{
		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
		}

		[Fact]
		public void DontShowAgainIsKeptForTheNextStart()
		{
			StartTests.PointAtAFreePort();
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			new WarningDialog("Keep your eyes on the road.").Show(UIApplication.SharedApplication.KeyWindow.RootViewController);
			Host.RunPending();
			Assert.NotNull(StartTests.Line(@"\[label\] Keep your eyes on the road\."));

			Host.Execute("tap " + StartTests.Line(@"\[switch\] .*").Split('.')[0]);
			Host.Execute("tap Done");

			// What the next start of the app reads: the user defaults file as written.
			string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".welmebex-ios", "NSUserDefaults.json");
			using (JsonDocument defaults = JsonDocument.Parse(File.ReadAllText(file)))
				Assert.True(defaults.RootElement.GetProperty(AppDelegate.Warning_DontDisplayNextTime).GetBoolean());
		}
	}
}

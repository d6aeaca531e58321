using System;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Tests.Start;
using WelmeBex.Utilities;
using Xunit;
using Xunit.Abstractions;

namespace WelmeBex.Tests.Preferences
{
	/// <summary>
	/// The preferences screen of the iPad menu, opened on the app as launched: its menu of preference screens,
	/// and a preference changed there kept over a restart of the app.
	/// </summary>
	[Collection("Host")]
	public class PreferencesViewTests : IDisposable
	{
		private readonly ITestOutputHelper output;

		public PreferencesViewTests(ITestOutputHelper output)
		{
			this.output = output;
			StartTests.PointAtAFreePort();
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
		}

		private void Open()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigation.PushViewController(new PreferencesView(), false);
			Host.RunPending();
		}

		private string Show()
		{
			string screen = string.Join("\n", Host.Screen());
			this.output.WriteLine(screen + "\n----");
			return screen;
		}

		[Fact]
		public void MenuListsThePreferenceScreens()
		{
			Open();
			Assert.Contains("Preferences", Show());
			Host.Execute("tap Action");
			string sheet = Show();
			Assert.Contains("General", sheet);
			Assert.Contains("Units", sheet);
			Assert.Contains("Communications", sheet);
			Assert.Contains("Advanced", sheet);
			Host.Execute("tap Cancel");
			Assert.DoesNotContain("Advanced", Show());
		}

		[Fact]
		public void UnitSystemChosenIsKeptOverRestart()
		{
			Open();
			Host.Execute("tap Action");
			Host.Execute("tap Units");
			Show();
			Host.Execute("tap Metric");
			Show();
			Host.Execute("tap Done");
			Show();
			Host.Reset();
			// What a new process of the app reads: the preferences file as written.
			Assert.Equal(UnitSystem.Metric, new PreferenceStore(PreferenceStore.Shared.FilePath).GetValueOrDefault("UnitSystem", UnitSystem.Standard));

			Open();
			Host.Execute("tap Action");
			Host.Execute("tap Units");
			Assert.Equal(UnitSystem.Metric, WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem);
			Show();
			Host.Execute("tap Standard");
			Host.Execute("tap Done");
			Assert.Equal(UnitSystem.Standard, WelmeBex.Mobile.Applications.Preferences.Current.UnitSystem);
		}
	}
}

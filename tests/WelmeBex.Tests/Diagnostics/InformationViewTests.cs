using System;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using Xunit;
using static WelmeBex.Tests.Diagnostics.DiagnosticsTilesTests;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// The settings screen's Information row, opened on the host with the app connected to the adapter stand-in: the
	/// scan tool's general and ECU details, with the live polling's refresh rate and the adapter's errors.
	/// </summary>
	[Collection("Host")]
	public class InformationViewTests : IDisposable
	{
		private AdapterServer adapter;

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			this.adapter.Dispose();
		}

		[Fact]
		public void InformationShowsTheAdapterAndFollowsTheLivePollingsTimingAndErrors()
		{
			this.adapter = LaunchConnected();
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(new SettingsViewController(), false);

			Host.Execute("tap Information");
			Assert.True(WaitFor(screen => screen.Contains("[row] Adapter - ELM327 v1.5")));
			Assert.Contains("[row] Adapter address - 127.0.0.1:" + this.adapter.Port, Lines());
			Assert.Matches(@"^\[row\] Battery voltage - \d+\.\dV$", Lines()[11]);
			Assert.Equal(new[] { "[row] Protocol - AUTO, ISO 15765-4 (CAN 11/500)", "[row] ECUs - ECU 7E8", "[row] Refresh rate" }, Lines().GetRange(12, 3));

			// A request the adapter does not understand counts as its error; another screen's polling brings the timing.
			Assert.ThrowsAny<ScanToolException>(() => ScanTool.Instance.Request("0"));
			EventHandler<PIDFrameCompletedEventArgs> polling = (sender, e) => { };
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted += polling;
			try
			{
				Assert.True(WaitFor(screen => System.Text.RegularExpressions.Regex.IsMatch(screen[14], @"^\[row\] Refresh rate - \d+ ms$")));
				Assert.Equal("[row] Adapter errors - 1", Lines()[18]);
			}
			finally
			{
				DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= polling;
			}
		}
	}
}

/*
 * Drives the app's iPad split view and its status navigation controller through the shared Host,
 * checking the numbered screen lines it prints. Some tests launch with the StartTests helpers and
 * an AdapterServer; others build StatusUINavigationController, HelpView or NotificationsView
 * directly and push them on the root. ScanTool.Instance, the IOS_IDIOM variable and the Host are
 * process-wide, so the "Host" collection keeps these tests from running in parallel with the other
 * classes in it. Dispose disconnects, clears the idiom and resets the Host after every test.
 */
using System;
using System.Linq;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Utilities.VehicleManagement;
using Xunit;

namespace WelmeBex.Tests.Start
{
	/// <summary>
	/// The iPad's split view: launched on an iPad, its menu beside the screen chosen from it; the master pane's
	/// connection status, the connect and disconnect of its button, and the screens its menu opens.
	/// </summary>
	[Collection("Host")]
	public class iPadTests : IDisposable
	{
		/// <summary>
		/// Set only by tests that start an adapter; otherwise it stays null, which is why Dispose
		/// checks it before disposing.
		/// </summary>
		private AdapterServer adapter;

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			// LaunchPad sets IOS_IDIOM to "pad"; clearing it keeps later launches in this process
			// from coming up as an iPad.
			Environment.SetEnvironmentVariable("IOS_IDIOM", null);
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Throws InvalidCastException if the key window's root is not a navigation controller.
		/// </summary>
		private static UINavigationController root
		{
			get { return (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController; }
		}

		[Fact]
		public void OnAniPadTheMenuOpensTheChosenScreenBesideIt()
		{
			this.adapter = StartTests.LaunchPad();
			Assert.Equal(new[] { "1. [title] OBD Fusion", "2. [bar] <image images/connection.png>", "3. [label] Disconnected", "4. [row] Home Screen" }, Host.Screen().Take(4));
			Assert.EndsWith("[label] Choose a screen from the menu.", Host.Screen().Last());

			// The menu's connect button.
			Host.Execute("tap images/connection.png");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.ClosePrompts();
			Assert.Equal(new[] { "2. [bar] <image images/connection_connected.png>", "3. [label] Connected" }, Host.Screen().Skip(1).Take(2));

			Host.Execute("tap Trouble Codes");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[title] Trouble Codes"));
			Assert.Contains(Host.Screen(), l => l.EndsWith("[row] Home Screen"));
			Host.Execute("tap Settings");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[title] Settings"));
		}

		[Fact]
		public void TheStatusBarFollowsTheConnectionThatTheConnectButtonEndsAndStartsAgain()
		{
			this.adapter = AdapterServer.Start(0);
			StartTests.PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.CloseVehicleSheets();

			StatusUINavigationController master = new StatusUINavigationController();
			Assert.NotNull(master.View);
			// Single() fails if the bar holds no label or more than one.
			UILabel status = master.NavigationBar.Subviews.OfType<UILabel>().Single();
			Assert.Equal("Connected", status.Text);

			// The connect button's disconnect, and the reset after a cancelled connection type prompt.
			Vehicle.SelectedVehicle.CommunicationClient.ConnectionState = ConnectionStatus.DISCONNECTED;
			// Runs the queued status change so that ScanTool and the label have caught up before
			// the checks.
			Host.RunPending();
			Assert.Equal(ConnectionStatus.Disconnected, ScanTool.Instance.ConnectionDetails.ConnectionStatus);
			Assert.Equal("Disconnected", status.Text);

			Vehicle.SelectedVehicle.AttemptConnection();
			Assert.True(StartTests.WaitForUpAndRunning());
			Assert.Equal("Connected", status.Text);
		}

		[Fact]
		public void TheStatusLabelAndImageSitInsideTheBarBelowTheStatusBar()
		{
			StatusUINavigationController master = new StatusUINavigationController();
			Assert.NotNull(master.View);
			// Called directly to lay out the bar's views without waiting for a layout pass.
			master.ViewWillLayoutSubviews();

			// The bar's own coordinates: the 44-point bar starts 20 points down the screen, its views at its top.
			Assert.Equal(20, master.NavigationBar.Frame.Y);
			Assert.Equal(0, master.NavigationBar.Subviews.OfType<UILabel>().Single().Frame.Y);
			// 22 is half the 44-point bar height, measured in the bar's own coordinates.
			Assert.Equal(22, master.NavigationBar.Subviews.OfType<UIImageView>().Single().Center.Y);
		}

		[Fact]
		public void LoadingTheSettingsHandsTheSavedAdapterAddressToTheScanTool()
		{
			StartTests.PointAt(35123);
			ScanTool.Instance.CommunicationSettings = new CommunicationSettings();

			WelmeBex.Mobile.Applications.Components.Settings.Instance.Load();

			Assert.Equal("127.0.0.1", ScanTool.Instance.CommunicationSettings.Port.IPAddress);
			Assert.Equal(35123u, ScanTool.Instance.CommunicationSettings.Port.TcpPort);
		}

		[Fact]
		public void AboutOpensHelpThatTellsTheMenuWhenItCloses()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();
			bool closed = false;

			// The callback flips closed; it is checked false before back and true after.
			root.PushViewController(new HelpView(() => closed = true), false);
			Host.RunPending();
			Assert.Equal("1. [title] Help", Host.Screen()[0]);
			Assert.False(closed);

			Host.Execute("back");
			Assert.True(closed);
			// The home screen connects again as it comes back.
			StartTests.CloseConnectionFailure();
		}

		[Fact]
		public void NotificationsListsTheConnectionFailureTheAppPosted()
		{
			Host.Launch("AppDelegate");
			StartTests.CloseConnectionFailure();

			// The failure's notification is scheduled, and delivered a second later.
			root.PushViewController(new NotificationsView(), false);
			Host.RunPending();
			Assert.StartsWith("4. [row] Connection Error - The app could not connect to the adapter: no adapter answers", Host.Screen()[3]);
			Host.Execute("back");
			// Going back reappears the home screen, which connects again and fails again, so that
			// alert is closed before waiting.
			StartTests.CloseConnectionFailure();
			// Waits 1.2 seconds, which covers the one-second delivery delay with 0.2 seconds to
			// spare, so the second list shows a Delivered header.
			Host.Execute("wait 1.2");
			root.PushViewController(new NotificationsView(), false);
			Host.RunPending();
			Assert.Equal("3. [header] Delivered", Host.Screen()[2]);
		}
	}
}

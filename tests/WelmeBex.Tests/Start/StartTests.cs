using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ObdAdapter;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Start
{
	/// <summary>
	/// Launching the app through the host with the registered delegate name: the home screen, its menu (behind
	/// the licence agreement) and its connect button.
	/// </summary>
	[Collection("Host")]
	public class StartTests : IDisposable
	{
		private AdapterServer adapter;

		/// <summary>
		/// The home screen connects to the saved adapter as it appears: unless a test starts an adapter, the
		/// address is a port on 127.0.0.1 where nothing listens, so no vehicle connects.
		/// </summary>
		public StartTests()
		{
			PointAtAFreePort();
		}

		/// <summary>
		/// Saves as the adapter's address a port on 127.0.0.1 where nothing listens.
		/// </summary>
		internal static void PointAtAFreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			PointAt(((IPEndPoint)probe.LocalEndpoint).Port);
			probe.Stop();
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			if (this.adapter != null)
				this.adapter.Dispose();
		}

		/// <summary>
		/// Saves the adapter's address and port as the communications preferences screen does; the app loads
		/// them as it launches.
		/// </summary>
		internal static void PointAt(int port)
		{
			ScanTool.Instance.CommunicationSettings.Port.IPAddress = "127.0.0.1";
			ScanTool.Instance.CommunicationSettings.Port.TcpPort = (uint)port;
			WelmeBex.Mobile.Applications.Components.Settings.Instance.CommunicationSettings = ScanTool.Instance.CommunicationSettings;
			WelmeBex.Mobile.Applications.Components.Settings.Instance.SaveCommunicationSettings();
		}

		/// <summary>
		/// Launches the app as on an iPad, pointed at an adapter stand-in (returned) and not yet connected.
		/// </summary>
		internal static AdapterServer LaunchPad()
		{
			AdapterServer adapter = AdapterServer.Start(0);
			PointAt(adapter.Port);
			Environment.SetEnvironmentVariable("IOS_IDIOM", "pad");
			Host.Launch("AppDelegate");
			if (Host.Screen()[0].EndsWith("[alert] No Internet Connection"))
				Host.Execute("tap OK");
			return adapter;
		}

		/// <summary>
		/// Launches the app as on an iPad with an adapter stand-in (returned), connects with the menu's button and
		/// closes what the connection brings in the next 2 seconds (the registration prompt of the menu's first
		/// appearance, declined, and the vehicle's messages).
		/// </summary>
		internal static AdapterServer LaunchPadConnected()
		{
			AdapterServer adapter = LaunchPad();
			Host.Execute("tap images/connection.png");
			Assert.True(WaitForUpAndRunning());
			ClosePrompts();
			return adapter;
		}

		/// <summary>
		/// Runs the host's queued work for two seconds, closing what a connection brings: the registration prompt
		/// (asked on the iPad menu's first appearance in the process), the vehicle sheets and alerts.
		/// </summary>
		internal static void ClosePrompts()
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed < TimeSpan.FromSeconds(2))
			{
				if (Host.Screen()[0].Contains("[alert]") || Host.Screen()[0].Contains("[sheet]"))
					Host.Execute(Host.Screen().Any(l => l.EndsWith("[action] Not Now")) ? "tap Not Now" : "tap OK");
				else
					Host.Execute("wait 0.1");
			}
		}

		/// <summary>
		/// Runs the host's queued work, closing the vehicle sheets a connection brings, until the alert is on top.
		/// </summary>
		internal static void WaitForAlert(string title)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!Host.Screen()[0].EndsWith("[alert] " + title) && watch.Elapsed < TimeSpan.FromSeconds(10))
			{
				CloseVehicleSheets();
				Host.Execute("wait 0.1");
			}
			Assert.EndsWith("[alert] " + title, Host.Screen()[0]);
		}

		/// <summary>
		/// Waits for the message that the connection the home screen starts as it appears has failed (nothing
		/// listens at the saved address), checks that it says why, and closes it.
		/// </summary>
		internal static void CloseConnectionFailure()
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!Host.Screen()[0].EndsWith("[alert] Connection Error") && watch.Elapsed < TimeSpan.FromSeconds(15))
				Host.Execute("wait 0.1");
			Assert.Contains(Host.Screen(), l => l.Contains("no adapter answers at the address and port set"));
			Host.Execute("tap OK");
		}

		/// <summary>
		/// Taps a home tile, answers a first-time tip and the licence agreement when they are asked, and runs the
		/// queued work until a line matches; the matching line, or null after 10 seconds.
		/// </summary>
		internal static string OpenTileUntil(string tile, string linePattern)
		{
			Host.Execute("tap " + tile);
			if (Host.Screen().Any(l => l.EndsWith("[action] Yes!")))
				Host.Execute("tap Yes!");
			if (Host.Screen()[0].EndsWith("[button] Accept"))
				Host.Execute("tap Accept");
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed < TimeSpan.FromSeconds(10))
			{
				string line = Line(linePattern);
				if (line != null)
					return line;
				Host.Execute("wait 0.2");
			}
			return null;
		}

		/// <summary>
		/// The screen line (with its number) whose text matches the pattern; null when none does.
		/// </summary>
		internal static string Line(string pattern)
		{
			return Host.Screen().FirstOrDefault(l => Regex.IsMatch(l, @"^\d+\. " + pattern + "$"));
		}

		/// <summary>
		/// Runs the host's queued work until the scan tool's connection is up and running and what that brings
		/// has been shown; false after 15 seconds.
		/// </summary>
		internal static bool WaitForUpAndRunning()
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (ScanTool.Instance.ConnectionDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
			{
				if (watch.Elapsed > TimeSpan.FromSeconds(15))
					return false;
				Host.Execute("wait 0.1");
			}
			Host.Execute("wait 0.2");
			return true;
		}

		/// <summary>
		/// Closes the vehicle sheets that a connection brings (home screens of earlier launches in this test
		/// process are still subscribed to the vehicle events and show them too), and the iPad's message of a vehicle
		/// connected before.
		/// </summary>
		internal static void CloseVehicleSheets()
		{
			while (Host.Screen()[0].Contains("[sheet]") || Host.Screen()[0].EndsWith("[alert] Scan Tool Connection"))
				Host.Execute("tap OK");
		}

		[Fact]
		public void TheAppStartsOnTheHomeScreenAndQuitEndsIt()
		{
			// An address that takes the connection and never answers keeps the home screen's connect under way.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			PointAt(((IPEndPoint)silent.LocalEndpoint).Port);
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(DorsaRio.Application).Assembly.Location + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			using (Process app = Process.Start(start))
			{
				app.StandardInput.WriteLine("quit");
				System.Threading.Tasks.Task<string> printed = app.StandardOutput.ReadToEndAsync();
				bool ended = app.WaitForExit(30000);
				if (!ended)
					app.Kill(true);
				silent.Stop();

				Assert.True(ended);
				Assert.StartsWith("1. [bar] <image MenuButton>", printed.Result);
				Assert.Contains("3. [label] Read Fault Codes", printed.Result);
				Assert.Contains("19. [label] Demon SIM", printed.Result);
			}
		}

		[Fact]
		public void MenuOpensHelpOnlyOnceTheLicenceIsAcceptedAndBackReturnsHome()
		{
			WelmeBex.Mobile.Applications.Preferences.AcceptedLicenseAgreementVersion.Value = 0;
			Host.Launch("AppDelegate");
			CloseConnectionFailure();

			Host.Execute("tap MenuButton");
			Assert.Equal(new[] { "1. [button] Accept", "2. [button] Do Not Accept" }, Host.Screen());
			// The agreement closes only through its own buttons: back leaves it, and Help unopened.
			Assert.ThrowsAny<Exception>(() => Host.Execute("back"));
			Assert.Equal(new[] { "1. [button] Accept", "2. [button] Do Not Accept" }, Host.Screen());
			Host.Execute("tap Do Not Accept");
			Assert.Equal("1. [alert] Unable to Continue", Host.Screen()[0]);
			Host.Execute("tap OK");
			Host.Execute("tap Accept");
			Assert.Equal("1. [title] Help", Host.Screen()[0]);

			Host.Execute("back");
			// The home screen connects again as it reappears, and tells again that nothing answers.
			CloseConnectionFailure();
			Assert.Contains(Host.Screen(), l => l.EndsWith("[label] Read Fault Codes"));
			Host.Execute("tap MenuButton");
			Assert.Equal("1. [title] Help", Host.Screen()[0]);
		}

		[Fact]
		public void ConnectButtonConnectsOverWiFiAndShowsTheStatus()
		{
			this.adapter = AdapterServer.Start(0);
			PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			// The home screen connects to the saved adapter as it appears; a vehicle seen for the first time asks
			// for a configuration to be picked.
			Assert.True(WaitForUpAndRunning());
			CloseVehicleSheets();

			Host.Execute("tap Disconnect");
			Assert.Contains(Host.Screen(), l => l.EndsWith("[bar] Connect"));

			Host.Execute("tap Connect");
			Assert.Equal(new[] { "1. [sheet] Connect Via:", "2. [action] Cancel", "3. [action] WiFi" }, Host.Screen());
			Host.Execute("tap WiFi");
			Assert.True(WaitForUpAndRunning());
			Assert.Contains(Host.Screen(), l => l.EndsWith("[bar] Disconnect"));
		}

		[Fact]
		public void ConnectQuickActionConnectsAgainAndClearsTheWasConnectingFlag()
		{
			this.adapter = AdapterServer.Start(0);
			PointAt(this.adapter.Port);
			Host.Launch("AppDelegate");
			Assert.True(WaitForUpAndRunning());
			CloseVehicleSheets();
			Host.Execute("tap Disconnect");
			WelmeBex.Mobile.Applications.Preferences.SharedInstance.Set(Constants.PREFERENCE_SYNC_WAS_CONNECTING, false, true);

			UIApplication application = UIApplication.SharedApplication;
			((UIApplicationDelegate)Activator.CreateInstance(typeof(WelmeBex.Mobile.Applications.AppDelegate)))
				.PerformActionForShortcutItem(application, new UIApplicationShortcutItem("com.miroro.LanromexBattery.Connect", "Connect"), null);

			Assert.True(WaitForUpAndRunning());
			Assert.False(WelmeBex.Mobile.Applications.Preferences.SharedInstance.GetValueOrDefault(Constants.PREFERENCE_SYNC_WAS_CONNECTING, true));
		}
	}
}

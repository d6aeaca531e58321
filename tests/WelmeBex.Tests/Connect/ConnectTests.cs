using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ObdAdapter;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using Xunit;

namespace WelmeBex.Tests.Connect
{
	/// <summary>
	/// The user's way to the adapter: the communications preferences screen sets its Wi-Fi address and port, the
	/// app's connect path (ScanToolHelper) connects with the dialogs it shows, and the scan-tool screens read;
	/// all against the adapter stand-in on 127.0.0.1.
	/// </summary>
	[Collection("Host")]
	public class ConnectTests : IDisposable
	{
		static readonly TimeSpan Patience = TimeSpan.FromSeconds(15);

		// The app has one scan tool helper, with one dialog display; so does each of these tests.
		readonly IDialogDisplay display = new DialogDisplay();
		readonly ScanToolHelper helper;

		public ConnectTests()
		{
			this.helper = new ScanToolHelper(this.display);
			Host.Launch("ConnectTestApp");
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			this.display.Dismiss();
			// A link that broke just before the disconnect reports its loss from its own thread: let it land here.
			Thread.Sleep(200);
			Host.RunPending();
			Host.Reset();
			// The helper listens to the scan tool for as long as the app runs; the later tests' app has none.
			Unsubscribe(ScanTool.Instance, "ConnectionChanged");
			Unsubscribe(ScanTool.Instance, "DisplayUserMessage");
			Unsubscribe(WelmeBex.OBD2.Logging.MessageLog.Instance, "ConnectionMessageAvailable");
		}

		void Unsubscribe(object source, string eventName)
		{
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			Delegate handlers = (Delegate)source.GetType().GetField(eventName, flags).GetValue(source);
			if (handlers == null)
				return;
			foreach (Delegate handler in handlers.GetInvocationList().Where(h => h.Target == this.helper))
				source.GetType().GetEvent(eventName, flags).GetRemoveMethod(true).Invoke(source, new object[] { handler });
		}

		[Fact]
		public void AddressSetOnPreferencesScreenConnectsAndReportsProtocolAndVin()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				SetAdapterOnPreferencesScreen("127.0.0.1", server.Port.ToString());

				ConnectWithUsualSettings();
				WaitFor("No compatible scan modes found");
				Host.Execute("tap OK");

				string messages = Line("message");
				Assert.Contains("Connecting to 127.0.0.1:" + server.Port, messages);
				Assert.Contains("Vehicle protocol: " + CommunicationProtocol.ISO15765CAN11Bit500K.Describe(), messages);
				Assert.Contains("VIN: " + server.Car.Vin, messages);
				Assert.Equal(ConnectionStatus.UpAndRunning, ScanToolOperations.Instance.ConnectionStatusDetails.ConnectionStatus);
				Assert.Contains("127.0.0.1," + server.Port + ",", File.ReadAllText(Settings.Instance.CommunicationSettingsFilePath));
			}
		}

		[Fact]
		public void StoppedAdapterGivesConnectionFailureMessageAndRetryConnects()
		{
			int port;
			using (AdapterServer stopped = AdapterServer.Start(0))
			{
				port = stopped.Port;
			}
			SetAdapterOnPreferencesScreen("127.0.0.1", port.ToString());

			ConnectWithUsualSettings();
			WaitFor("could not connect");

			Assert.Equal("Connection Error", Line("alert"));
			Assert.Contains("no adapter answers at the address and port set", Line("message"));
			Assert.Equal(ConnectionFailureReason.AdapterNotFound, ScanTool.Instance.ConnectionDetails.FailureReason);

			using (AdapterServer server = AdapterServer.Start(0))
			{
				ScanTool.Instance.CommunicationSettings.Port.TcpPort = (uint)server.Port;
				Host.Execute("tap Retry");
				WaitFor("No compatible scan modes found");

				Assert.Equal(server.Car.Vin, ScanTool.Instance.ConnectionDetails.Vin);
			}
		}

		[Fact]
		public void PortThatIsNotANumberGivesConnectionFailureMessage()
		{
			SetAdapterOnPreferencesScreen("127.0.0.1", "35OOO");

			ConnectWithUsualSettings();
			WaitFor("could not connect");

			Assert.Contains("no adapter address and port are set", Line("message"));
			Assert.Equal(ConnectionFailureReason.NotConfigured, ScanTool.Instance.ConnectionDetails.FailureReason);
		}

		[Fact]
		public void ScanToolScreensReadOnceConnectedAndTellOfLostConnection()
		{
			using (AdapterServer server = AdapterServer.Start(0))
			{
				ScanTool.Instance.CommunicationSettings.Port.IPAddress = "127.0.0.1";
				ScanTool.Instance.CommunicationSettings.Port.TcpPort = (uint)server.Port;
				UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
				MonitorTableScreen tableScreen = new MonitorTableScreen();
				navigation.PushViewController(tableScreen, false);
				Host.RunPending();
				ConnectWithUsualSettings();
				WaitFor("No compatible scan modes found");
				Host.Execute("tap OK");
				ScanToolOperations.Instance.Disconnect();

				MonitorDialogScreen dialogScreen = new MonitorDialogScreen();
				navigation.PushViewController(dialogScreen, false);
				Host.RunPending();
				ConnectWithUsualSettings();
				WaitFor("No compatible scan modes found");

				Assert.Equal(2, tableScreen.TroubleCodeCount);
				Assert.Equal(2, dialogScreen.TroubleCodeCount);

				Host.Execute("tap OK");
				using (ManualResetEventSlim told = new ManualResetEventSlim())
				{
					// The helper, subscribed first, has queued the message for the screen when this runs.
					EventHandler<UserMessageEventArgs> toldUser = (sender, e) => told.Set();
					ScanTool.Instance.DisplayUserMessage += toldUser;
					server.Dispose();
					Assert.True(told.Wait(Patience));
					ScanTool.Instance.DisplayUserMessage -= toldUser;
				}
				WaitFor("The connection to the adapter was lost.");
				Assert.Equal(ConnectionFailureReason.ConnectionLost, ScanTool.Instance.ConnectionDetails.FailureReason);
			}
		}

		#region Helpers

		/// <summary>
		/// Opens the communications preferences screen, types the address and port, and goes back (which saves).
		/// </summary>
		static void SetAdapterOnPreferencesScreen(string address, string port)
		{
			UINavigationController navigation = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigation.PushViewController(new CommunicationsPreferencesView(), false);
			Host.RunPending();
			Assert.Equal("Communications", Line("title"));

			Host.Execute("type " + LineNumber("Wi-Fi IP Address") + " " + address);
			Host.Execute("type " + LineNumber("Wi-Fi Port") + " " + port);
			Host.Execute("back");
			Assert.Equal("Home", Line("title"));
		}

		/// <summary>
		/// Starts the app's connect path and picks Connect (the adapter's usual settings) in the list it offers.
		/// </summary>
		void ConnectWithUsualSettings()
		{
			this.helper.Connect(new ConnectOptions(this.display));
			Host.RunPending();
			Assert.Equal("Connection Speed", Line("alert"));
			Host.Execute("tap Connect");
		}

		static void WaitFor(string text)
		{
			DateTime deadline = DateTime.UtcNow + Patience;
			while (!Host.Screen().Any(l => l.Contains(text)))
			{
				Assert.True(DateTime.UtcNow < deadline, "The screen never showed \"" + text + "\":\n" + string.Join("\n", Host.Screen()));
				Host.Execute("wait 0.05");
			}
		}

		/// <summary>
		/// The text of the first screen line of the kind ("title", "alert", "message", ...).
		/// </summary>
		static string Line(string kind)
		{
			string prefix = ". [" + kind + "] ";
			string line = Host.Screen().FirstOrDefault(l => l.Contains(prefix));
			Assert.True(line != null, "No " + kind + " line:\n" + string.Join("\n", Host.Screen()));
			return line.Substring(line.IndexOf(prefix, StringComparison.Ordinal) + prefix.Length);
		}

		static int LineNumber(string caption)
		{
			IReadOnlyList<string> screen = Host.Screen();
			for (int i = 0; i < screen.Count; i++)
			{
				if (screen[i].Contains("[field] " + caption))
					return i + 1;
			}
			throw new InvalidOperationException("No field " + caption + ":\n" + string.Join("\n", screen));
		}

		#endregion

		#region Scan-tool screens

		/// <summary>
		/// A dialog screen on the scan-tool base that reads the monitor status.
		/// </summary>
		sealed class MonitorDialogScreen : ScanToolConnectionDialogViewController
		{
			internal int TroubleCodeCount { get; private set; }

			protected override void ReadData()
			{
				MonitorStatusInfo status = ScanToolOperations.Instance.getMonitorStatus();
				if (status != null)
					this.TroubleCodeCount = status.TroubleCodeCount;
			}
		}

		/// <summary>
		/// A table screen on the scan-tool base that reads the monitor status.
		/// </summary>
		sealed class MonitorTableScreen : ScanToolConnectionUIViewController
		{
			internal int TroubleCodeCount { get; private set; }

			protected override void ReadData()
			{
				MonitorStatusInfo status = ScanToolOperations.Instance.getMonitorStatus();
				if (status != null)
					this.TroubleCodeCount = status.TroubleCodeCount;
			}
		}

		#endregion
	}
}

/*
 * Exercises the adapter registration alert through the host. Each test launches the app against
 * the AdapterServer that the constructor saved as the adapter address, then calls
 * Log.Instance.PromptForRegistrationIfNeeded and taps the alert's actions. A RegistrationServer is
 * started only by the test that sends a registration. Dispose disconnects and resets the host
 * before disposing either server. AssertNotAsked is the shared check that, once an answer is
 * recorded, asking again raises no alert.
 */
using System;
using ObdAdapter;
using RegistrationService;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.WebServices.OBDLink;
using Xunit;

namespace WelmeBex.Tests.Start
{
	/// <summary>
	/// The registration prompt of the iPad menu's first appearance, with the app on the host connected to the adapter
	/// stand-in (a new port each test, so a new adapter to the app) and the registration service stand-in.
	/// </summary>
	[Collection("Host")]
	public class RegistrationPromptTests : IDisposable
	{
		/// <summary>
		/// The preference key the app reads for the registration service's address.
		/// </summary>
		private const string ServiceAddressKey = "Registration.ServiceAddress";

		private readonly AdapterServer adapter = AdapterServer.Start(0);
		private RegistrationServer service;

		public RegistrationPromptTests()
		{
			StartTests.PointAt(this.adapter.Port);
		}

		public void Dispose()
		{
			ScanTool.Instance.Disconnect();
			Host.Reset();
			this.adapter.Dispose();
			if (this.service != null)
				this.service.Dispose();
		}

		private static void AssertNotAsked()
		{
			// Asks again, then runs 0.2 seconds of queued work so that any alert it raises would
			// be on screen for the check.
			Log.Instance.PromptForRegistrationIfNeeded();
			Host.Execute("wait 0.2");
			Assert.DoesNotContain(Host.Screen(), l => l.EndsWith("[alert] Adapter Registration"));
		}

		[Fact]
		public void TheAdapterIsAskedForOnceItConnectsAndRegisterSendsItOnce()
		{
			this.service = RegistrationServer.Start(0);
			PreferenceStore.Shared.Set(ServiceAddressKey, this.service.Address);
			Host.Launch("AppDelegate");

			// Asked as the home screen starts connecting: the question waits for the connection.
			Log.Instance.PromptForRegistrationIfNeeded();
			Assert.True(StartTests.WaitForUpAndRunning());
			StartTests.WaitForAlert("Adapter Registration");
			// The message is built from the connected adapter's description and its version, here
			// 1.5.
			Assert.Equal("2. [message] Register your adapter (" + Elm327.Description + ", version 1.5)?", Host.Screen()[1]);

			Host.Execute("tap Register");
			StartTests.WaitForAlert("Registration Complete");
			Host.Execute("tap OK");

			// Assert.Single checks that Register sent exactly one registration. Its fields must
			// match the adapter and this device.
			OBDLinkiOSRegistration taken = Assert.Single(this.service.Received);
			Assert.Equal(new[] { Elm327.Description, "1.5", Elm327.Version, "iPhone", "17.0", UIDevice.CurrentDevice.IdentifierForVendor.AsString() },
				new[] { taken.DeviceName, taken.FirmwareId, taken.HardwareId, taken.Build.Model, taken.Build.SystemVersion, taken.Build.DeviceId });
			// The summary carries the adapter's address and port, and the port differs in every
			// test.
			Assert.Contains("127.0.0.1:" + this.adapter.Port, taken.DeviceSummary);
			AssertNotAsked();
		}

		[Fact]
		public void NotNowIsRememberedForTheAdapter()
		{
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			Log.Instance.PromptForRegistrationIfNeeded();
			StartTests.WaitForAlert("Adapter Registration");

			Host.Execute("tap Not Now");

			AssertNotAsked();
		}

		[Fact]
		public void WithoutAServiceAddressRegistrationIsNotAvailableAndAskedAgain()
		{
			// With no address, Register sends nothing and shows the alert below.
			PreferenceStore.Shared.Set<string>(ServiceAddressKey, null);
			Host.Launch("AppDelegate");
			Assert.True(StartTests.WaitForUpAndRunning());
			Log.Instance.PromptForRegistrationIfNeeded();
			StartTests.WaitForAlert("Adapter Registration");

			Host.Execute("tap Register");
			Assert.Equal(new[] { "1. [alert] Registration Not Available", "2. [message] No registration service address is set.", "3. [action] OK" }, Host.Screen());
			Host.Execute("tap OK");

			// The failed Register records no answer, so the prompt is asked again.
			Log.Instance.PromptForRegistrationIfNeeded();
			StartTests.WaitForAlert("Adapter Registration");
		}
	}
}

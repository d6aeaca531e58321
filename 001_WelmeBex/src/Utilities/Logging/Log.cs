using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.WebServices.OBDLink;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The app's log of adapter registrations: each adapter the user registered with the registration service, or
	/// declined to, is remembered in the app's preferences. The service's web address is the preference
	/// Registration.ServiceAddress; without it, registration is not available.
	/// </summary>
	public sealed partial class Log
	{
		#region Private constants

		private const string ServiceAddressKey = "Registration.ServiceAddress";
		private const string AdapterKeyPrefix = "Registration.Adapter.";
		private const string Registered = "Registered";
		private const string Declined = "Declined";

		#endregion

		#region Private fields

		private static readonly Log instance = new Log();

		private readonly object sync = new object();
		private bool waitingForConnection;

		#endregion

		#region Initialization

		private Log()
		{
		}

		#endregion

		#region Public members

		/// <summary>
		/// The app's log.
		/// </summary>
		public static Log Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Asks the user to register the adapter the scan tool is connected to, unless that adapter has been
		/// registered or the user declined. When no connection is up yet, the question waits for the next one to
		/// come up (once).
		/// </summary>
		public void PromptForRegistrationIfNeeded()
		{
			lock (this.sync)
			{
				if (this.waitingForConnection)
					return;
				this.waitingForConnection = true;
			}

			ScanTool.Instance.ConnectionDetailsChanged += this.handleConnectionDetailsChanged;
			if (ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning)
				this.connectionCameUp();
		}

		#endregion

		#region Private methods

		private void handleConnectionDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
		{
			if (e.ConnectionStatusDetails.ConnectionStatus == ConnectionStatus.UpAndRunning)
				this.connectionCameUp();
		}

		/// <summary>
		/// Stops waiting, and asks (on the main thread) when the connected adapter is not in the log yet.
		/// </summary>
		private void connectionCameUp()
		{
			lock (this.sync)
			{
				if (!this.waitingForConnection)
					return;
				this.waitingForConnection = false;
			}
			ScanTool.Instance.ConnectionDetailsChanged -= this.handleConnectionDetailsChanged;

			IElmDevice device = ScanTool.Instance.GetElmDevice();
			if (device == null)
				return;

			WiFiPortDescriptor port = ScanTool.Instance.CommunicationSettings.Port;
			string address = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", port.IPAddress, port.TcpPort);
			string key = AdapterKeyPrefix + device.Identification + "|" + device.Description + "|" + address;
			if (PreferenceStore.Shared.GetValueOrDefault<string>(key, null) != null)
				return;

			OBDLinkiOSRegistration registration = new OBDLinkiOSRegistration
			{
				DeviceName = device.Description.Length > 0 ? device.Description : device.Identification,
				FirmwareId = device.Version,
				HardwareId = device.Identification,
				DeviceSummary = string.Format(CultureInfo.InvariantCulture, "{0}; {1}; Wi-Fi {2}; vehicle protocol {3}",
					device.Identification, device.Description, address, ScanTool.Instance.ConnectionDetails.Protocol.Describe())
			};
			GCD.RunOnMainThread(() => this.prompt(key, registration));
		}

		private void prompt(string key, OBDLinkiOSRegistration registration)
		{
			UIAlertView alert = new UIAlertView("Adapter Registration",
				string.Format(CultureInfo.InvariantCulture, "Register your adapter ({0}, version {1})?", registration.DeviceName, registration.FirmwareId),
				null, "Not Now", "Register");
			alert.Dismissed += (sender, e) =>
			{
				if (e.ButtonIndex == 1)
					this.register(key, registration);
				else
					PreferenceStore.Shared.Set(key, Declined);
			};
			alert.Show();
		}

		/// <summary>
		/// Sends the registration, with the device's build information, in the background, and tells the user how
		/// it went; a registered adapter is not asked about again.
		/// </summary>
		private void register(string key, OBDLinkiOSRegistration registration)
		{
			string serviceAddress = PreferenceStore.Shared.GetValueOrDefault<string>(ServiceAddressKey, null);
			if (string.IsNullOrWhiteSpace(serviceAddress))
			{
				new UIAlertView("Registration Not Available", "No registration service address is set.", null, "OK").Show();
				return;
			}

			UIDevice device = UIDevice.CurrentDevice;
			NSUuid deviceId = device.IdentifierForVendor;
			registration.Build = new iOSBuildInformation
			{
				DeviceId = deviceId != null ? deviceId.AsString() : null,
				Model = device.Model,
				SystemName = device.SystemName,
				SystemVersion = device.SystemVersion
			};
			OBDLinkRegistrationHelper.WebServiceUrl = serviceAddress.Trim();
			OBDLinkRegistrationHelper.RegisterMethod = nameof(IOBDLinkRegistrationService.RegisterDeviceiOS);

			Task.Run(() =>
			{
				string failure;
				bool registered = OBDLinkRegistrationHelper.RegisterDeviceiOS(registration, out failure);
				if (registered)
					PreferenceStore.Shared.Set(key, Registered);

				GCD.RunOnMainThread(() =>
				{
					if (registered)
						new UIAlertView("Registration Complete", "Your adapter is registered.", null, "OK").Show();
					else
						new UIAlertView("Registration Failed", failure, null, "OK").Show();
				});
			});
		}

		#endregion
	}
}

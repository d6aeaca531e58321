using System;
using WelmeBex.OBD2;
using System.Diagnostics.CodeAnalysis;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications {
	/// <summary>
	///   Exposes application interface communication preferences.
	/// </summary>
	internal class CommunicationsPreferences : PreferencesBase {
		/// <summary>
		///   Preferences key for the interface communication type
		/// </summary>
		internal static readonly string CommunicationTypeKey;

		/// <summary>
		///   Preferences key for the OBD2 protocol
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Defined in J2534")]
		internal static readonly string OBD2ProtocolKey;

		/// <summary>
		///   Preferences key for the OBD2 protocol
		/// </summary>
		private static readonly string LastConnectedOBD2ProtocolKey;

		/// <summary>
		///   Preferences key for the StartWithLastConnectedOBD2Protocol property
		/// </summary>
		internal static readonly string StartWithLastConnectedOBD2ProtocolKey;

		/// <summary>
		///   Preferences key for the Wi-Fi IP Address
		/// </summary>
		internal static readonly string WifiIpAddressKey;

		/// <summary>
		///   Preferences key for the Wi-Fi port
		/// </summary>
		internal static readonly string WifiPortKey;

		/// <summary>
		///   Preferences key for the Wi-Fi device
		/// </summary>
		internal static readonly string WifiDeviceKey;

		/// <summary>
		///   Preferences key for the fast polling
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string FastPollingKey;

		/// <summary>
		///   Preferences key for the connect on startup
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Done for clarity")]
		internal static readonly string ConnectOnStartupKey;

		/// <summary>
		///   Preferences key for connecting silently
		/// </summary>
		internal static readonly string ConnectSilentlyKey;

		/// <summary>
		///   Preferences key for the PID monitor dwell time
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name matching property name")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Msec", Justification = "Msec is traditionally capitalized in English.")]
		internal static readonly string PIDMonitorDwellTimeMsecKey;

		/// <summary>
		///   Preferences key for whether to ping the ECU when no other communications have been made in a while
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string KeepAliveEnabledKey;

		/// <summary>
		/// Preferences key for whether to attempt reading unsupported PIDs.
		/// </summary>
		internal static readonly string AttemptReadingUnsupportedPidsKey;

		/// <summary>
		///   Preferences key for the connection mode
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string ConnectionModeKey;

		/// <summary>
		/// Preferences key for whether to prompt user for selecting an ECU
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string PromptForECUKey;

		/// <summary>
		/// Preferences key for the last SSID connected
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string LastSSIDKey;

		/// <summary>
		///   Preferences key for whether user was prompted for interface communication type
		/// </summary>
		private static readonly string UserPromptedForCommunicationTypeKey;
		// ReSharper disable InconsistentNaming
		// ReSharper disable ConvertToConstant.Local
		private const InterfaceCommunicationType DefaultInterfaceCommunicationType = InterfaceCommunicationType.merlinBlueAPI;
		// ReSharper restore ConvertToConstant.Local
		// ReSharper restore InconsistentNaming
		/// <summary>
		///   Preferences key for the Bluetooth LE device identifier
		/// </summary>
		public static readonly string LastBluetoothLeDeviceIdentifierKey;

		private InterfaceCommunicationType interfaceCommunicationType;
		private WifiSettings wifiSettings;
		private BluetoothLeSettings bluetoothLeSettings;

		internal event EventHandler<InterfaceCommunicationTypeEventArgs> InterfaceCommunicationTypeChanged;

		/// <summary>
		///   Hook for derived classes to process events raised when the interface communication type changes
		/// </summary>
		protected void OnInterfaceCommunicationTypeChanged(InterfaceCommunicationTypeEventArgs e) {
			// The handler is checked for null so that raising the event with no subscribers does
			// not throw.
			if (InterfaceCommunicationTypeChanged != null)
				InterfaceCommunicationTypeChanged(this, e);
		}

		internal event EventHandler<ConnectionModeEventArgs> ConnectionModeChanged;

		/// <summary>
		///   Hook for derived classes to process events raised when the connection mode changes
		/// </summary>
		protected void OnConnectionModeChanged(ConnectionModeEventArgs e) {
			// Same null check as the communication type event. The event is raised only if someone
			// is subscribed.
			if (ConnectionModeChanged != null)
				ConnectionModeChanged(this, e);
		}

		/// <summary>
		///   Gets whether the previously selected communication type is no longer supported
		/// </summary>
		/// <remarks>
		///   We would get this condition if the user selected Bluetooth prior to PR 1.4, where Bluetooth was not supported.
		/// </remarks>
		internal bool IsUnsupportedInterfaceCommunicationTypeSelected {
			get {
				// The value other marks a stored choice the app no longer accepts, so callers can
				// ask the user to pick again.
				return InterfaceCommunicationType == InterfaceCommunicationType.other;
			}
		}

		/// <summary>
		/// The stored text is the enum member name. It is read back with Enum.Parse, so renaming a
		/// member makes previously stored or exported values fail to parse.
		/// </summary>
		internal InterfaceCommunicationType InterfaceCommunicationType {
			get { return interfaceCommunicationType; }
			set { interfaceCommunicationType = value; StoreValue(CommunicationTypeKey, value.ToString(), i => InterfaceCommunicationType = (InterfaceCommunicationType)Enum.Parse(typeof(InterfaceCommunicationType), i)); }
		}

		internal WifiSettings WifiSettings {
			// The address and the port are stored under separate keys. The port is written as
			// decimal text and parsed back with int.Parse.
			get { return wifiSettings; }
			set {
				wifiSettings = value;
				StoreValue(WifiIpAddressKey, value.IpAddress, i => WifiSettings.IpAddress = i);
				StoreValue(WifiPortKey, value.Port.ToString(), i => WifiSettings.Port = int.Parse(i));
			}
		}

		internal WifiDevice WifiDevice {
			set {
				// When the device has no address of its own, the address from WifiSettings is used
				// instead. The callback reads value from the enclosing setter, so only the name
				// comes from the stored string.
				StoreValue(WifiDeviceKey, value.Name, i => WifiDevice = new WifiDevice(i, !String.IsNullOrEmpty(value.Address) ? value.Address : WifiSettings.IpAddress,
				                                                                            value.Port, value.IsVgate == true, value.IsMerlin));
			}
		}
		
		public string LastSSID {
			set { StoreValue(LastSSIDKey, value, i => LastSSID = i); }
		}

		internal CommunicationProtocol DefaultOBD2Protocol {
			// Both protocol settings store the CommunicationProtocol member name. The round trip
			// depends on ToString and Enum.Parse using the same names.
			set { StoreValue(OBD2ProtocolKey, value.ToString(), i => DefaultOBD2Protocol = (CommunicationProtocol)Enum.Parse(typeof(CommunicationProtocol), i)); }
		}

		internal CommunicationProtocol LastConnectedOBD2Protocol {
			set { StoreValue(LastConnectedOBD2ProtocolKey, value.ToString(), i => LastConnectedOBD2Protocol = (CommunicationProtocol)Enum.Parse(typeof(CommunicationProtocol), i)); }
		}

		internal bool StartWithLastConnectedProtocol {
			set { StoreValue(StartWithLastConnectedOBD2ProtocolKey, value.ToString(), i => StartWithLastConnectedProtocol = bool.Parse(i)); }
		}

		internal bool FastPolling {
			set { StoreValue(FastPollingKey, value.ToString(), i => FastPolling = bool.Parse(i)); }
		}

		internal int PIDMonitorDwellTimeMsec {
			set {
				// Values outside 0 to 1000 ms are dropped without storing anything. For example,
				// 1500 leaves the previous dwell time in place, while 0 and 1000 are accepted.
				if ((value < 0) || (value > 1000)) return;
				StoreValue(PIDMonitorDwellTimeMsecKey, value.ToString(), i => PIDMonitorDwellTimeMsec = int.Parse(i));
			}
		}

		internal ConnectionMode ConnectionMode {
			set { StoreValue(ConnectionModeKey, value.ToString(), i => ConnectionMode = (ConnectionMode)Enum.Parse(typeof(ConnectionMode), i)); }
		}

		internal bool ConnectSilently {
			set { StoreValue(ConnectSilentlyKey, value.ToString(), i => ConnectSilently = bool.Parse(i)); }
		}

		internal bool KeepAliveEnabled {
			set { StoreValue(KeepAliveEnabledKey, value.ToString(), i => KeepAliveEnabled = bool.Parse(i)); }
		}

		internal bool AttemptReadingUnsupportedPids {
			set { StoreValue(AttemptReadingUnsupportedPidsKey, value.ToString(), i => AttemptReadingUnsupportedPids = bool.Parse(i)); }
		}

		internal bool PromptForECU {
			set { StoreValue(PromptForECUKey, value.ToString(), i => PromptForECU = bool.Parse(i)); }
		}

		internal bool UserPromptedForCommunicationType {
			set { StoreValue(UserPromptedForCommunicationTypeKey, value.ToString(), i => UserPromptedForCommunicationType = bool.Parse(i)); }
		}

		public BluetoothLeSettings BluetoothLeSettings {
			// Only the device identifier is persisted for Bluetooth LE.
			get { return bluetoothLeSettings; }
			set { bluetoothLeSettings = value; StoreValue(LastBluetoothLeDeviceIdentifierKey, value.DeviceIdentifier, i => BluetoothLeSettings.DeviceIdentifier = i); }
		}
	}
}

using System;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The app's connection state and settings that outlive a connection: the vehicle chosen, the adapter first
	/// connected, and the connection settings to use and keep.
	/// </summary>
	internal static class BDCore
	{
		#region Private fields

		private static readonly ConnectionSettingsManager settingsManager = new ConnectionSettingsManager(PreferenceStore.Shared);

		#endregion

		#region Internal members

		/// <summary>
		/// The connection settings to use and to keep.
		/// </summary>
		internal static ConnectionSettingsManager SettingsManager
		{
			get
			{
				return settingsManager;
			}
		}

		/// <summary>
		/// The vehicle the user chose; null until one is chosen.
		/// </summary>
		internal static Vehicle SelectedVehicle { get; set; }

		/// <summary>
		/// The adapter the app first connected to since it started; null until then.
		/// </summary>
		internal static IElmDevice ConnectedElmVersion { get; set; }

		/// <summary>
		/// When (UTC) <see cref="ConnectedElmVersion"/> was first connected.
		/// </summary>
		internal static DateTime ConnectedElmVersionDate { get; set; }

		/// <summary>
		/// The vehicle the connection belongs to: the one the user chose; null when none is chosen.
		/// </summary>
		internal static Vehicle GetLinkedVehicle()
		{
			return SelectedVehicle;
		}

		/// <summary>
		/// Records an event of the app's use in the app's log (the app sends no usage data anywhere): whether the
		/// adapter traffic is logged, and to which file.
		/// </summary>
		internal static void ReportAnalytics(bool logData, string eventName, string logFilePath)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Usage: {0} (adapter traffic logged: {1}{2})", eventName, logData, logFilePath != null ? ", to " + logFilePath : string.Empty);
		}

		#endregion

		#region Nested types

		/// <summary>
		/// The connection settings to use and to keep.
		/// </summary>
		internal sealed class ConnectionSettingsManager
		{
			internal ConnectionSettingsManager(PreferenceStore store)
			{
				this.MandatorySettings = new MandatoryConnectionSettings(store);
				this.AdvancedSettings = new AdvancedConnectionSettings(store);
			}

			/// <summary>
			/// The settings every connection uses.
			/// </summary>
			internal MandatoryConnectionSettings MandatorySettings { get; }

			/// <summary>
			/// The adapter's own settings.
			/// </summary>
			internal AdvancedConnectionSettings AdvancedSettings { get; }
		}

		/// <summary>
		/// The settings every connection uses.
		/// </summary>
		internal sealed class MandatoryConnectionSettings
		{
			private readonly PreferenceStore store;

			internal MandatoryConnectionSettings(PreferenceStore store)
			{
				this.store = store;
			}

			/// <summary>
			/// Whether each connection looks for the vehicle's manufacturer networks again, rather than using the
			/// one recorded for the vehicle; off by default.
			/// </summary>
			internal bool RescanNetworks
			{
				get { return this.store.GetValueOrDefault("Connection.RescanNetworks", false); }
			}

			/// <summary>
			/// The communication settings of the last connection that came up; null until one has.
			/// </summary>
			internal CommunicationSettings LiveDataConnectionSettings { get; set; }

			/// <summary>
			/// The parameters of a connection to the adapter of the scan tool's communication settings: their
			/// protocol and traffic log, at the adapter's connect baud rate.
			/// </summary>
			internal ConnectionSettings GetConnectionSettings()
			{
				CommunicationSettings communication = ScanTool.Instance.CommunicationSettings;
				return new ConnectionSettings(communication.Protocol, BDCore.SettingsManager.AdvancedSettings.ElmSettings.ConnectBaudRate, communication.LogData,
					new WiFiPortDescriptor(), false, 0u, 0u);
			}
		}

		/// <summary>
		/// The adapter's own settings.
		/// </summary>
		internal sealed class AdvancedConnectionSettings
		{
			internal AdvancedConnectionSettings(PreferenceStore store)
			{
				this.ElmSettings = new ElmAdapterSettings(store);
				this.OBD2InterfaceSettings = new InterfaceSettings(store);
			}

			/// <summary>
			/// The ELM327 adapter's settings.
			/// </summary>
			internal ElmAdapterSettings ElmSettings { get; }

			/// <summary>
			/// The settings of the links to the adapter.
			/// </summary>
			internal InterfaceSettings OBD2InterfaceSettings { get; }
		}

		/// <summary>
		/// The ELM327 adapter's settings.
		/// </summary>
		internal sealed class ElmAdapterSettings
		{
			private const string ConnectBaudRateKey = "Connection.ConnectBaudRate";
			private readonly PreferenceStore store;

			internal ElmAdapterSettings(PreferenceStore store)
			{
				this.store = store;
			}

			/// <summary>
			/// The serial baud rate to connect at; 0 (the default) for the adapter's own.
			/// </summary>
			internal uint ConnectBaudRate
			{
				get { return this.store.GetValueOrDefault(ConnectBaudRateKey, 0u); }
				set { this.store.Set(ConnectBaudRateKey, value); }
			}
		}

		/// <summary>
		/// The settings of the links to the adapter.
		/// </summary>
		internal sealed class InterfaceSettings
		{
			internal InterfaceSettings(PreferenceStore store)
			{
				this.BluetoothLE = new BluetoothLeInterfaceSettings(store);
			}

			/// <summary>
			/// The Bluetooth LE link's settings.
			/// </summary>
			internal BluetoothLeInterfaceSettings BluetoothLE { get; }
		}

		/// <summary>
		/// The Bluetooth LE link's settings.
		/// </summary>
		internal sealed class BluetoothLeInterfaceSettings
		{
			private const string BluetoothIdentifierKey = "Connection.BluetoothLE.Identifier";
			private readonly PreferenceStore store;

			internal BluetoothLeInterfaceSettings(PreferenceStore store)
			{
				this.store = store;
			}

			/// <summary>
			/// The identifier of the Bluetooth LE adapter that last connected; empty when none is kept.
			/// </summary>
			internal string BluetoothIdentifier
			{
				get { return this.store.GetValueOrDefault(BluetoothIdentifierKey, string.Empty); }
				set { this.store.Set(BluetoothIdentifierKey, value); }
			}
		}

		#endregion
	}
}

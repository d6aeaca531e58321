using System.Globalization;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The adapter and connection choices kept in the app's preferences, each with its default until one is
	/// stored: enhanced (manufacturer) diagnostics, automatic connections, the capture of a region's data while
	/// connected, and the protocol of each link of the dual-link adapter.
	/// </summary>
	internal sealed class AdapterPreferences
	{
		#region Private constants

		private const string KeyPrefix = "Adapter.";

		#endregion

		#region Private fields

		private readonly PreferenceStore store;

		#endregion

		#region Initialization

		/// <summary>
		/// Creates the choices kept in the store.
		/// </summary>
		internal AdapterPreferences(PreferenceStore store)
		{
			this.store = store;
			this.OBDLinkMX = new DualLinkAdapterPreferences(store, KeyPrefix + "DualLink.");
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// Whether the connection looks for the vehicle's manufacturer networks (enhanced diagnostics); off by default.
		/// </summary>
		internal bool EnhancedEnabled
		{
			get { return this.store.GetValueOrDefault(KeyPrefix + nameof(EnhancedEnabled), false); }
		}

		/// <summary>
		/// Whether a connection is made at once with the adapter's usual settings, without offering a choice of
		/// connection speed; off by default.
		/// </summary>
		internal bool AlwaysConnectInStandbyMode
		{
			get { return this.store.GetValueOrDefault(KeyPrefix + nameof(AlwaysConnectInStandbyMode), false); }
		}

		/// <summary>
		/// Whether the data of each connection is captured to a CSV file; off by default.
		/// </summary>
		internal bool RegionCaptureEnabled
		{
			get { return this.store.GetValueOrDefault(KeyPrefix + nameof(RegionCaptureEnabled), false); }
		}

		/// <summary>
		/// Whether the app connects by itself to a Bluetooth adapter it finds; off by default.
		/// </summary>
		internal bool AutoConnectEnabled
		{
			get { return this.store.GetValueOrDefault(KeyPrefix + nameof(AutoConnectEnabled), false); }
		}

		/// <summary>
		/// Whether the automatic connection also tries the Bluetooth adapter; off by default.
		/// </summary>
		internal bool AutoConnectWithBluetoothEnabled
		{
			get { return this.store.GetValueOrDefault(KeyPrefix + nameof(AutoConnectWithBluetoothEnabled), false); }
		}

		/// <summary>
		/// The device's roll, pitch and yaw taken as zero (radians); none (0, 0, 0) until the sensors are zeroed.
		/// </summary>
		internal VectorData AttitudeSensorZero
		{
			get
			{
				double[] axes = this.store.GetValueOrDefault(KeyPrefix + nameof(AttitudeSensorZero), "0;0;0").Split(';')
					.Select(a => double.Parse(a, CultureInfo.InvariantCulture)).ToArray();
				return new VectorData(axes[0], axes[1], axes[2]);
			}
			set { this.store.Set(KeyPrefix + nameof(AttitudeSensorZero), string.Join(";", new[] { value.X, value.Y, value.Z }.Select(a => a.ToString("R", CultureInfo.InvariantCulture)))); }
		}

		/// <summary>
		/// The choices of the adapter that connects over Wi-Fi or Bluetooth.
		/// </summary>
		internal DualLinkAdapterPreferences OBDLinkMX { get; }

		#endregion

		#region Nested types

		/// <summary>
		/// The choices of an adapter that connects over Wi-Fi or Bluetooth, one set per link.
		/// </summary>
		internal sealed class DualLinkAdapterPreferences
		{
			internal DualLinkAdapterPreferences(PreferenceStore store, string keyPrefix)
			{
				this.Wifi = new LinkPreferences(store, keyPrefix + "Wifi.");
				this.Bluetooth = new LinkPreferences(store, keyPrefix + "Bluetooth.");
			}

			/// <summary>
			/// The choices for the Wi-Fi link.
			/// </summary>
			internal LinkPreferences Wifi { get; }

			/// <summary>
			/// The choices for the Bluetooth link.
			/// </summary>
			internal LinkPreferences Bluetooth { get; }
		}

		/// <summary>
		/// The choices for one link of an adapter.
		/// </summary>
		internal sealed class LinkPreferences
		{
			private readonly PreferenceStore store;
			private readonly string keyPrefix;

			internal LinkPreferences(PreferenceStore store, string keyPrefix)
			{
				this.store = store;
				this.keyPrefix = keyPrefix;
			}

			/// <summary>
			/// The vehicle protocol to ask for over this link; AUTO (the adapter searches) by default.
			/// </summary>
			internal CommunicationProtocol Protocol
			{
				get { return this.store.GetValueOrDefault(this.keyPrefix + nameof(Protocol), CommunicationProtocol.AUTO); }
			}
		}

		#endregion
	}
}

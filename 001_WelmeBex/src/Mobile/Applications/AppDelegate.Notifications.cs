using Foundation;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the app's local notifications rest on: the key of a notification's beacon, the automatic connection,
	/// and the kind of connection to the adapter.
	/// </summary>
	public partial class AppDelegate
	{
		/// <summary>
		/// Key of the beacon region in a beacon notification's user info.
		/// </summary>
		internal static readonly NSString LOCAL_NOTIFICATION_KEY_BEACON = new NSString("LocalNotificationBeaconRegion");

		/// <summary>
		/// Connects when the user answers the prompt of a vehicle nearby.
		/// </summary>
		internal static AutoConnectController AutoConnectController { get; } = new AutoConnectController();

		/// <summary>
		/// Whether the adapter is reached over Bluetooth.
		/// </summary>
		internal static bool IsUsingBlueTooth
		{
			get { return CachedVehicleData.ScanToolHardware.ConnectionType == ScanToolConnectionType.Bluetooth; }
		}

		/// <summary>
		/// Whether the adapter is reached as a wired accessory (iAP).
		/// </summary>
		internal static bool IsUsingiAP
		{
			get { return CachedVehicleData.ScanToolHardware.ConnectionType == ScanToolConnectionType.USB; }
		}

		/// <summary>
		/// The names of the beacons paired with vehicles.
		/// </summary>
		internal static string BeaconsPairedTo
		{
			get { return AutoConnectController.BeaconNames; }
		}
	}
}

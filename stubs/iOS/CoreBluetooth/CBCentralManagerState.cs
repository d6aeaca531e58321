// Stand-in of iOS's CoreBluetooth.CBCentralManagerState (host): the states of the device's Bluetooth.
namespace CoreBluetooth
{
	/// <summary>
	/// The states of the device's Bluetooth.
	/// </summary>
	public enum CBCentralManagerState
	{
		Unknown = 0,
		Resetting,
		Unsupported,
		Unauthorized,
		PoweredOff,
		PoweredOn
	}
}

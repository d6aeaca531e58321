// Stand-in of iOS's CoreBluetooth.CBDiscoveredPeripheralEventArgs (host): a peripheral discovered while scanning.
using System;

namespace CoreBluetooth
{
	/// <summary>
	/// A peripheral discovered while scanning.
	/// </summary>
	public class CBDiscoveredPeripheralEventArgs : EventArgs
	{
	}
}

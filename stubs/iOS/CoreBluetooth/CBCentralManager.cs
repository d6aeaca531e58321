// Stand-in of iOS's CoreBluetooth.CBCentralManager (host): the device's Bluetooth LE central; the host has no Bluetooth.
using System;
using Foundation;

namespace CoreBluetooth
{
	/// <summary>
	/// Looks for Bluetooth LE peripherals. The host has no Bluetooth: the state is Unsupported and no peripheral
	/// is ever discovered.
	/// </summary>
	public class CBCentralManager : NSObject
	{
		/// <summary>
		/// The state of the device's Bluetooth: Unsupported on the host.
		/// </summary>
		public CBCentralManagerState State
		{
			get { return CBCentralManagerState.Unsupported; }
		}

		/// <summary>
		/// Raised for each peripheral discovered while scanning.
		/// </summary>
		public event EventHandler<CBDiscoveredPeripheralEventArgs> DiscoveredPeripheral
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Starts scanning for peripherals offering the services (null: any); without Bluetooth it finds none.
		/// </summary>
		public void ScanForPeripherals(CBUUID[] peripheralUuids)
		{
		}

		/// <summary>
		/// Stops scanning.
		/// </summary>
		public void StopScan()
		{
		}
	}
}

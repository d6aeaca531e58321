using System;
using CoreBluetooth;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Looks, in the background, for Bluetooth LE adapters, and says so each time one is found.
	/// </summary>
	internal sealed class BluetoothLeScanHelper
	{
		private CBCentralManager centralManager;

		/// <summary>
		/// Starts looking; <paramref name="adapterFound"/> is called for each adapter found. Returns false, and looks
		/// for nothing, when the device's Bluetooth is not on (or it has none).
		/// </summary>
		internal bool Start(Action adapterFound)
		{
			this.Stop();
			CBCentralManager manager = new CBCentralManager();
			if (manager.State != CBCentralManagerState.PoweredOn)
			{
				Global.LogHandler.Log(LogLevels.INFORMATION, "No Bluetooth LE adapter is looked for: Bluetooth is {0}.", manager.State);
				return false;
			}
			manager.DiscoveredPeripheral += (sender, e) => adapterFound();
			manager.ScanForPeripherals((CBUUID[])null);
			this.centralManager = manager;
			return true;
		}

		/// <summary>
		/// Stops looking.
		/// </summary>
		internal void Stop()
		{
			if (this.centralManager == null)
				return;
			this.centralManager.StopScan();
			this.centralManager = null;
		}
	}
}

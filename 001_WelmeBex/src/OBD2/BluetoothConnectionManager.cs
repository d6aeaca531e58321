using CoreBluetooth;
using WelmeBex.Utilities;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The device's Bluetooth, as the scan tool's links see it.
	/// </summary>
	public sealed class BluetoothConnectionManager
	{
		private readonly ScanTool scanTool;

		internal BluetoothConnectionManager(ScanTool scanTool)
		{
			this.scanTool = scanTool;
		}

		/// <summary>
		/// Whether the scan tool's adapter is reached over a USB cable.
		/// </summary>
		public bool IsUsb
		{
			get
			{
				return new ScanToolHardware(this.scanTool.ElmVariant, this.scanTool.ConnectedProtocol).ConnectionType == ScanToolConnectionType.USB;
			}
		}

		/// <summary>
		/// Whether the device's Bluetooth is on, so a Bluetooth adapter could be reached; when it is not, the
		/// log says what state it is in.
		/// </summary>
		public bool CheckIfBluetoothIsAvailable()
		{
			CBCentralManagerState state = new CBCentralManager().State;
			if (state != CBCentralManagerState.PoweredOn)
				Global.LogHandler.Log(LogLevels.INFORMATION, "Bluetooth is not available: it is {0}.", state);
			return state == CBCentralManagerState.PoweredOn;
		}
	}
}

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The Bluetooth LE adapter the user chose.
	/// </summary>
	internal sealed class BluetoothLeSettings
	{
		/// <summary>
		/// The identifier of the adapter's peripheral.
		/// </summary>
		internal string DeviceIdentifier { get; set; }
	}
}

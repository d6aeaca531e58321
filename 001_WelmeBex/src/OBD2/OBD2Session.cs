namespace WelmeBex.OBD2
{
	/// <summary>
	/// The adapter the scan tool's session runs through.
	/// </summary>
	public static class OBD2Session
	{
		/// <summary>
		/// Whether the adapter is a Bluetooth Low Energy one.
		/// </summary>
		public static bool IsBtusBluetoothDeviceSelected
		{
			get
			{
				return ScanTool.Instance.ElmVariant == ElmVariant.BluetoothLE;
			}
		}
	}
}

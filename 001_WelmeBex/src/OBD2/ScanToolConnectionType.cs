namespace WelmeBex.OBD2
{
	/// <summary>
	/// The links a scan tool is reached over.
	/// </summary>
	public enum ScanToolConnectionType
	{
		/// <summary>
		/// Wi-Fi.
		/// </summary>
		WiFi,
		/// <summary>
		/// Bluetooth (classic or Low Energy).
		/// </summary>
		Bluetooth,
		/// <summary>
		/// A USB cable.
		/// </summary>
		USB
	}
}

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// How the phone reaches the scan tool's adapter.
	/// </summary>
	public enum ScanToolCommunicationsMethod
	{
		/// <summary>
		/// Over Wi-Fi.
		/// </summary>
		WiFi = 0,

		/// <summary>
		/// Over Bluetooth.
		/// </summary>
		Bluetooth
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The kinds of ELM327-style adapter, by the link the app reaches them over.
	/// </summary>
	public enum ElmVariant
	{
		/// <summary>
		/// An ELM327-style adapter on Wi-Fi, reached over TCP.
		/// </summary>
		Elm327Wifi = 0,

		/// <summary>
		/// An ELM327-style adapter on classic Bluetooth (serial port profile).
		/// </summary>
		Bluetooth,

		/// <summary>
		/// An ELM327-style adapter on Bluetooth Low Energy.
		/// </summary>
		BluetoothLE,

		/// <summary>
		/// The dual-link adapter (Wi-Fi or Bluetooth) that identifies itself as <see cref="ScanTool.NameOfOBDLinkMX"/>.
		/// </summary>
		OBDLinkMX
	}
}

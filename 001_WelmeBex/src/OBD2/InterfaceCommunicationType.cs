namespace WelmeBex.OBD2
{
	/// <summary>
	/// The links over which the app reaches its adapter, as the user chooses them.
	/// </summary>
	public enum InterfaceCommunicationType
	{
		/// <summary>
		/// An adapter on Wi-Fi.
		/// </summary>
		WiFi = 0,

		/// <summary>
		/// An adapter on Bluetooth (LE).
		/// </summary>
		Bluetooth,

		/// <summary>
		/// The adapter family reached through its own Bluetooth programming interface.
		/// </summary>
		merlinBlueAPI,

		/// <summary>
		/// A link chosen in an earlier version that the app no longer offers.
		/// </summary>
		other
	}
}

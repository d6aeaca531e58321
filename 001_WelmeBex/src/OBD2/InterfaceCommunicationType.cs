namespace WelmeBex.OBD2
{
	/// <summary>
	/// The kinds of link the app can reach an adapter over, as the user chooses them.
	/// </summary>
	public enum InterfaceCommunicationType
	{
		/// <summary>
		/// An adapter on Wi-Fi.
		/// </summary>
		WiFi,

		/// <summary>
		/// An adapter on Bluetooth.
		/// </summary>
		Bluetooth,

		/// <summary>
		/// An adapter reached through its maker's own Bluetooth interface.
		/// </summary>
		merlinBlueAPI,

		/// <summary>
		/// A link the app does not support.
		/// </summary>
		other
	}
}

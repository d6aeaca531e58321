namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Where the Wi-Fi adapter is: its IP address and TCP port.
	/// </summary>
	internal sealed class WifiSettings
	{
		/// <summary>
		/// The adapter's IP address.
		/// </summary>
		internal string IpAddress { get; set; }

		/// <summary>
		/// The adapter's TCP port.
		/// </summary>
		internal int Port { get; set; }
	}
}

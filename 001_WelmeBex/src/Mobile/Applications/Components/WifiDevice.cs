namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// A Wi-Fi adapter the app connects to: its name (one of the <see cref="WifiDeviceType"/> names, or the user's),
	/// its address and port, and the adapter families that need their own handling.
	/// </summary>
	internal sealed class WifiDevice
	{
		/// <summary>
		/// Describes an adapter.
		/// </summary>
		internal WifiDevice(string name, string address, int port, bool isVgate, bool isMerlin)
		{
			this.Name = name;
			this.Address = address;
			this.Port = port;
			this.IsVgate = isVgate;
			this.IsMerlin = isMerlin;
		}

		/// <summary>
		/// The adapter's name.
		/// </summary>
		internal string Name { get; }

		/// <summary>
		/// The adapter's IP address; null or empty when it has none of its own.
		/// </summary>
		internal string Address { get; }

		/// <summary>
		/// The adapter's TCP port.
		/// </summary>
		internal int Port { get; }

		/// <summary>
		/// Whether the adapter belongs to the first family that needs its own handling.
		/// </summary>
		internal bool IsVgate { get; }

		/// <summary>
		/// Whether the adapter belongs to the second family that needs its own handling.
		/// </summary>
		internal bool IsMerlin { get; }
	}
}

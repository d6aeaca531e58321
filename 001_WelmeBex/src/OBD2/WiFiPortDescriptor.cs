namespace WelmeBex.OBD2
{
	/// <summary>
	/// A Wi-Fi adapter: its IP address (or host name) and TCP port. A descriptor without an address or port
	/// stands for "the adapter of the communication settings".
	/// </summary>
	public sealed class WiFiPortDescriptor : PortDescriptor
	{
		/// <summary>
		/// Creates an empty descriptor (no address, port 0).
		/// </summary>
		public WiFiPortDescriptor()
		{
		}

		/// <summary>
		/// The adapter's IP address or host name; null when not set.
		/// </summary>
		public string IPAddress { get; set; }

		/// <summary>
		/// The adapter's TCP port; 0 when not set.
		/// </summary>
		public uint TcpPort { get; set; }

		/// <summary>
		/// Whether both the address and the port are set.
		/// </summary>
		internal bool IsSet
		{
			get
			{
				return !string.IsNullOrWhiteSpace(this.IPAddress) && this.TcpPort != 0;
			}
		}

		/// <inheritdoc/>
		internal override ElmVariant Variant
		{
			get
			{
				return ElmVariant.Elm327Wifi;
			}
		}
	}
}

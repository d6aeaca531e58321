namespace WelmeBex.OBD2
{
	/// <summary>
	/// The answer of <see cref="ScanTool.IdentifyOBDLinkMXWiFi"/>.
	/// </summary>
	public sealed class OBDLinkWiFiIdentifyResult
	{
		internal OBDLinkWiFiIdentifyResult(bool success)
		{
			this.Success = success;
		}

		/// <summary>
		/// Whether the adapter at the Wi-Fi address is the dual-link adapter.
		/// </summary>
		public bool Success { get; }
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Questions about an adapter interface.
	/// </summary>
	public static class InterfaceCommunicationTypeExtensions
	{
		/// <summary>
		/// Whether the interface is not an adapter of a known kind (Wi-Fi or Bluetooth) but another one, as a
		/// simulated adapter is.
		/// </summary>
		public static bool IsSimulated(this InterfaceCommunicationType type)
		{
			return type == InterfaceCommunicationType.other;
		}
	}
}

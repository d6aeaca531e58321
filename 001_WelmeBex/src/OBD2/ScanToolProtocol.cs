namespace WelmeBex.OBD2
{
	/// <summary>
	/// The families of vehicle bus protocols.
	/// </summary>
	public enum ScanToolProtocol
	{
		/// <summary>
		/// Not connected.
		/// </summary>
		Unknown,
		/// <summary>
		/// SAE J1850 (PWM or VPW).
		/// </summary>
		J1850,
		/// <summary>
		/// ISO 9141-2.
		/// </summary>
		ISO9141,
		/// <summary>
		/// ISO 14230-4 (keyword protocol 2000).
		/// </summary>
		KWP2000,
		/// <summary>
		/// CAN (ISO 15765-4, SAE J1939).
		/// </summary>
		CAN
	}
}

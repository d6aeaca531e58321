namespace WelmeBex.OBD2
{
	/// <summary>
	/// The vehicle bus protocols an ELM327-style adapter speaks. Each value is the adapter's own protocol
	/// number (as sent with ATSP and read back with ATDPN); Unknown stands for no protocol.
	/// </summary>
	public enum CommunicationProtocol
	{
		/// <summary>
		/// No protocol is known (not connected, or the adapter named a protocol the app does not know).
		/// </summary>
		Unknown = -1,

		/// <summary>
		/// Let the adapter search the protocols one after the other.
		/// </summary>
		AUTO = 0,

		/// <summary>
		/// SAE J1850 PWM (41.6 kbaud).
		/// </summary>
		SAEJ1850PWM = 1,

		/// <summary>
		/// SAE J1850 VPW (10.4 kbaud).
		/// </summary>
		SAEJ1850VPWOBDII = 2,

		/// <summary>
		/// ISO 9141-2 (5 baud init, 10.4 kbaud).
		/// </summary>
		ISO9141 = 3,

		/// <summary>
		/// ISO 14230-4 KWP (5 baud init, 10.4 kbaud).
		/// </summary>
		ISO14230KWP5Baud = 4,

		/// <summary>
		/// ISO 14230-4 KWP (fast init, 10.4 kbaud).
		/// </summary>
		ISO14230KWPFast = 5,

		/// <summary>
		/// ISO 15765-4 CAN (11 bit identifiers, 500 kbaud).
		/// </summary>
		ISO15765CAN11Bit500K = 6,

		/// <summary>
		/// ISO 15765-4 CAN (29 bit identifiers, 500 kbaud).
		/// </summary>
		ISO15765CAN29Bit500K = 7,

		/// <summary>
		/// ISO 15765-4 CAN (11 bit identifiers, 250 kbaud).
		/// </summary>
		ISO15765CAN11Bit250K = 8,

		/// <summary>
		/// ISO 15765-4 CAN (29 bit identifiers, 250 kbaud).
		/// </summary>
		ISO15765CAN29Bit250K = 9,

		/// <summary>
		/// SAE J1939 CAN (29 bit identifiers, 250 kbaud).
		/// </summary>
		SAEJ1939CAN29Bit250K = 10,

		/// <summary>
		/// The adapter's first user-defined CAN protocol (11 bit identifiers, 125 kbaud).
		/// </summary>
		User1CAN11Bit125K = 11,

		/// <summary>
		/// The adapter's second user-defined CAN protocol (11 bit identifiers, 50 kbaud).
		/// </summary>
		User2CAN11Bit50K = 12
	}
}

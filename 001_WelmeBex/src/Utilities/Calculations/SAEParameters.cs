namespace WelmeBex.Utilities.Calculations
{
	/// <summary>
	/// Parameters of SAE J1979 (OBD-II).
	/// </summary>
	public static class SAEParameters
	{
		/// <summary>
		/// The header of the requests to the engine's ECU on 11-bit CAN.
		/// </summary>
		public const string OBDTransmitHeader = "7E0";

		/// <summary>
		/// The header of the engine ECU's replies on 11-bit CAN.
		/// </summary>
		public const string OBDReceiveHeader = "7E8";
	}
}

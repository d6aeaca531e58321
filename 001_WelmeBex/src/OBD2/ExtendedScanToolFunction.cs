namespace WelmeBex.OBD2
{
	/// <summary>
	/// The extended functions a scan tool extension (<see cref="OBD2Main.GetExtendedScanToolFunctionDelegate"/>)
	/// may carry out.
	/// </summary>
	public enum ExtendedScanToolFunction
	{
		/// <summary>
		/// Reading the statuses of the enhanced codes.
		/// </summary>
		EnhancedMAT2Features,
		/// <summary>
		/// Clearing the historical codes as well as the current ones.
		/// </summary>
		ClearHistoricalCodes,
		/// <summary>
		/// Clearing the codes of chosen modules.
		/// </summary>
		ClearJ8150Codes
	}
}

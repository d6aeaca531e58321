namespace WelmeBex.OBD2
{
	/// <summary>
	/// Texts in the scan tool's answers to a clear of the trouble codes.
	/// </summary>
	public static class ScanToolOutputConstants
	{
		/// <summary>
		/// The codes were cleared, with errors from some modules.
		/// </summary>
		public const string CLEARED_WITH_ERRORS = "CLEARED WITH ERRORS";

		/// <summary>
		/// Comes before each module's refusal in the answer.
		/// </summary>
		public const string CLEARED_WITH_NONFATAL_NSES = "NSE:";
	}
}

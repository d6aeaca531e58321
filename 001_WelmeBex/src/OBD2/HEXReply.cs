namespace WelmeBex.OBD2
{
	/// <summary>
	/// What a clear of the trouble codes answers (<see cref="TroubleCodeGroup.Processed_ScanToolResponse"/>).
	/// </summary>
	public static class HEXReply
	{
		/// <summary>
		/// The vehicle cleared the codes.
		/// </summary>
		public const string CLEARED = "CLEARED";

		/// <summary>
		/// The codes were cleared, but some modules refused; their refusals follow.
		/// </summary>
		public const string CLEARED_WITH_NONFATAL_NSES = "CLEARED WITH NONFATAL NSES";
	}
}

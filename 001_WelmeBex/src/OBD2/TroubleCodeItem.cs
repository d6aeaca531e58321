namespace WelmeBex.OBD2
{
	/// <summary>
	/// The trouble-code jobs the user picks among.
	/// </summary>
	public enum TroubleCodeItem
	{
		/// <summary>
		/// Read the codes.
		/// </summary>
		ReadCodes,
		/// <summary>
		/// Clear the codes, then read what is left.
		/// </summary>
		ClearCodes
	}
}

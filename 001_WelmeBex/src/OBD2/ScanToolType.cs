namespace WelmeBex.OBD2
{
	/// <summary>
	/// The kinds of scan tool hardware.
	/// </summary>
	public enum ScanToolType
	{
		/// <summary>
		/// An ELM327-style adapter (the kind <see cref="ScanTool"/> talks to).
		/// </summary>
		ELM327,
		/// <summary>
		/// A scan tool run through its own vendor interface.
		/// </summary>
		ED_iABas
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The functions a scan tool extension (<see cref="OBD2Main.ScanToolFunctionDelegate"/>) says it supports.
	/// </summary>
	public enum ScanToolFunction
	{
		/// <summary>
		/// Reading the kinds of codes the user picks (current, historical, permanent).
		/// </summary>
		SupportsOBD2IPT
	}
}

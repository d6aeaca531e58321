namespace WelmeBex.OBD2
{
	/// <summary>
	/// The parameter definitions a vehicle is read with.
	/// </summary>
	public enum InterfaceProtocolType
	{
		/// <summary>
		/// The standard parameters (SAE J1979) only.
		/// </summary>
		LegacyPidDatabase
	}
}

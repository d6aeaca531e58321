namespace WelmeBex.OBD2.Vehicle
{
	/// <summary>
	/// The vehicle modules a signal is read from.
	/// </summary>
	public enum OBDModuleId
	{
		/// <summary>
		/// The engine control module.
		/// </summary>
		Engine = 0
	}
}

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Whether the installed enhanced definitions cover a vehicle.
	/// </summary>
	public enum EnhancedSupportLevel
	{
		/// <summary>
		/// No installed definition covers the vehicle.
		/// </summary>
		NotSupported,

		/// <summary>
		/// An installed definition covers the vehicle.
		/// </summary>
		Supported
	}
}

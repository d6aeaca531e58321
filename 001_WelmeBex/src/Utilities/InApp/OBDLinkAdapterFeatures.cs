namespace WelmeBex.Utilities.InApp
{
	/// <summary>
	/// The features of the adapter that are bought in the app (each an add-on of the store).
	/// </summary>
	public enum OBDLinkAdapterFeatures
	{
		/// <summary>
		/// Extended tests of the vehicle's modules.
		/// </summary>
		ExtendedTesting,

		/// <summary>
		/// GM's single-wire CAN network.
		/// </summary>
		GMSWCAN,

		/// <summary>
		/// GM's LAN (GMLAN) network.
		/// </summary>
		GMLAN
	}
}

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Whether the app looks for the connected vehicle's manufacturer ("enhanced") support as it connects.
	/// </summary>
	internal enum AutoDetectPreferences
	{
		/// <summary>
		/// Never: the vehicle is the one picked before; the user switches vehicles from the menu.
		/// </summary>
		Never = 0,

		/// <summary>
		/// Always: the scan tool connects on one of the standard OBD-II protocols and looks each time.
		/// </summary>
		Always
	}
}

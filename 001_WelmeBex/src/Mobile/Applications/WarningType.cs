namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The warnings a screen asks the user to confirm before it goes on (see <see cref="WarningDialog.Present"/>).
	/// </summary>
	public enum WarningType
	{
		/// <summary>
		/// Before data is read from a vehicle that must have its engine off for it.
		/// </summary>
		VehicleWarningOnReadData
	}
}

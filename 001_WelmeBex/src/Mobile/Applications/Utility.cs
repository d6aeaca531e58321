namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Helpers of the app's settings.
	/// </summary>
	public static partial class Utility
	{
		/// <summary>
		/// Makes the options the default confidentiality of the files the app saves
		/// (<see cref="GlobalSettings.WriteSettingsToDefaultsStore"/> keeps it).
		/// </summary>
		public static void setDefaultConfidentialityOptions(ConfidentialityOptionsChangedEventArgs e)
		{
			GlobalSettings.OwnerOnlyFiles = e.OwnerOnly;
		}
	}
}

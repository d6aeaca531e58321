namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The gear ratios the user set, kept in the app's preferences.
	/// </summary>
	internal static class CustomRatiosStorage
	{
		#region Private fields

		private static readonly StoredPreference<string> ratios = new StoredPreference<string>("CustomRatios", string.Empty);

		#endregion

		#region Internal methods

		/// <summary>
		/// The ratios as stored.
		/// </summary>
		internal static string Get()
		{
			return ratios.Value;
		}

		#endregion
	}
}

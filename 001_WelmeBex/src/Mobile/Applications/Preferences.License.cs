namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The licence agreement the user accepted.
	/// </summary>
	internal partial class Preferences
	{
		#region Internal properties

		/// <summary>
		/// The version of the licence agreement last accepted; 0 when none was.
		/// </summary>
		internal static StoredPreference<int> AcceptedLicenseAgreementVersion { get; } = new StoredPreference<int>("AcceptedLicenseAgreementVersion", 0);

		#endregion
	}
}

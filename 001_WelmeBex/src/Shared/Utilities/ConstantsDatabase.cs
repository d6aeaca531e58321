using WelmeBex.Utilities;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// Where the add-ons' content is downloaded from: the content service whose address the preference
	/// <c>Content.ServiceAddress</c> holds (it ends with "/"); no address is built in.
	/// </summary>
	internal static class ConstantsDatabase
	{
		#region Private constants

		private const string ContentServiceAddressKey = "Content.ServiceAddress";

		#endregion

		#region Internal properties

		/// <summary>
		/// The address the versions of the features' content are under; null without the preference.
		/// </summary>
		internal static string DownloadFeatureBaseUrl
		{
			get { return PreferenceStore.Shared.GetValueOrDefault<string>(ContentServiceAddressKey, null); }
		}

		/// <summary>
		/// The address the versions of the shared database's content are under; null without the preference.
		/// </summary>
		internal static string DownloadSharedDatabaseBaseUrl
		{
			get { return PreferenceStore.Shared.GetValueOrDefault<string>(ContentServiceAddressKey, null); }
		}

		#endregion
	}
}

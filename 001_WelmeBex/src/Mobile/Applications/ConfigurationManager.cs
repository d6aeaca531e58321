using System;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Where the app's own installed files are.
	/// </summary>
	internal static class ConfigurationManager
	{
		#region Internal properties

		/// <summary>
		/// The folder the app was installed to and runs from (the app bundle), which holds
		/// the files shipped with it, such as the licence agreement.
		/// </summary>
		internal static string ApplicationDirectory
		{
			get
			{
				return AppContext.BaseDirectory;
			}
		}

		/// <summary>
		/// The store the preference classes write their values to: the app's preferences
		/// (see <see cref="PreferenceStore.Shared"/>).
		/// </summary>
		internal static PreferenceStore Storage
		{
			get
			{
				return PreferenceStore.Shared;
			}
		}

		#endregion
	}
}

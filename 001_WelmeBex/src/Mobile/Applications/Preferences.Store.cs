using System.Globalization;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Application preferences: the store of typed values kept by key, and the language.
	/// </summary>
	internal partial class Preferences
	{
		#region Private constants

		private const string LocaleCultureInfoKey = "LocaleCultureInfo";

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's store of typed values kept by key (see <see cref="PreferenceStore.Shared"/>).
		/// </summary>
		internal static PreferenceStore SharedInstance
		{
			get
			{
				return PreferenceStore.Shared;
			}
		}

		/// <summary>
		/// The culture of the language chosen for the app's text. When none is chosen, or the
		/// stored name is not a culture, it is the system's UI culture. Setting null clears the
		/// choice.
		/// </summary>
		internal CultureInfo LocaleCultureInfo
		{
			get
			{
				string name = SharedInstance.GetValueOrDefault(LocaleCultureInfoKey, string.Empty);

				if (string.IsNullOrEmpty(name))
					return CultureInfo.CurrentUICulture;

				try
				{
					return CultureInfo.GetCultureInfo(name);
				}
				catch (CultureNotFoundException)
				{
					return CultureInfo.CurrentUICulture;
				}
			}
			set
			{
				SharedInstance.Set(LocaleCultureInfoKey, string.Empty, value == null ? null : value.Name);
			}
		}

		#endregion
	}
}

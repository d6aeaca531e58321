using System.Globalization;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Chooses the language of the app's text.
	/// </summary>
	public static class LanguageChooser
	{
		#region Public methods

		/// <summary>
		/// Makes culture the language of the app's text, on the calling thread and on every thread
		/// that has not chosen its own. A null culture keeps the system's language.
		/// </summary>
		public static void SetInitialLanguage(CultureInfo culture)
		{
			CultureInfo chosen = culture ?? CultureInfo.CurrentUICulture;

			CultureInfo.DefaultThreadCurrentUICulture = chosen;
			CultureInfo.CurrentUICulture = chosen;
		}

		#endregion
	}
}

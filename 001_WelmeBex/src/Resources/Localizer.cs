using System.Globalization;

namespace WelmeBex.Resources
{
	/// <summary>
	/// Gives the app's text in the language of the user interface (the current UI culture, see
	/// <see cref="WelmeBex.Utilities.LanguageChooser"/>), falling back to English, and to the key
	/// itself when no table has it.
	/// </summary>
	public static class Localizer
	{
		#region Public methods

		/// <summary>
		/// Gives the translation of text, whose English wording is its own key. With arguments,
		/// the translation is a composite format string filled in with them.
		/// </summary>
		public static string S(string text, params object[] args)
		{
			string translation = Get(text);

			if (translation == null || args == null || args.Length == 0)
				return translation;

			return string.Format(CultureInfo.CurrentCulture, translation, args);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Gives the text of key in the language of the user interface.
		/// </summary>
		internal static string Get(string key)
		{
			return StringTable.Shared.Lookup(key, CultureInfo.CurrentUICulture);
		}

		#endregion
	}
}

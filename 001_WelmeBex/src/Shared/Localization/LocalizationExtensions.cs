using WelmeBex.Resources;

namespace WelmeBex.Shared.Localization
{
	/// <summary>
	/// Translation of texts keyed by their English wording.
	/// </summary>
	public static class LocalizationExtensions
	{
		#region Public methods

		/// <summary>
		/// Gives the text of key in the language of the user interface, falling back to English,
		/// and to the key itself when no table has it.
		/// </summary>
		public static string Translate(this string key)
		{
			return Localizer.Get(key);
		}

		#endregion
	}
}

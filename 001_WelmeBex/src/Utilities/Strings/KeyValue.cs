using WelmeBex.Resources;

namespace WelmeBex.Utilities.Strings
{
	/// <summary>
	/// Texts looked up by their key in the app's string tables.
	/// </summary>
	public static class KeyValue
	{
		/// <summary>
		/// The text of the key in the language of the user interface; the key itself when no table holds it.
		/// </summary>
		public static string LocalizedValue(string key)
		{
			return Localizer.Get(key);
		}
	}
}

namespace WelmeBex.Resources.View
{
	/// <summary>
	/// Reads the texts the app ships in its files (its string tables).
	/// </summary>
	public sealed class FileSystemHelper
	{
		/// <summary>
		/// The text of the key in the language of the user interface.
		/// </summary>
		internal string ReadText(string key)
		{
			return Localizer.Get(key);
		}
	}
}

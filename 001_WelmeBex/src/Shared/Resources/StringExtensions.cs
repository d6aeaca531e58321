using System;
using WelmeBex.Resources;

namespace WelmeBex.Shared.Resources
{
	/// <summary>
	/// Texts and their keys.
	/// </summary>
	internal static class StringExtensions
	{
		/// <summary>
		/// The text of the key in the language of the user interface.
		/// </summary>
		internal static string Translate(this string key)
		{
			return Localizer.Get(key);
		}

		/// <summary>
		/// Whether the text holds the part, whatever their case.
		/// </summary>
		internal static bool ContainsIgnoreCase(this string text, string part)
		{
			return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}

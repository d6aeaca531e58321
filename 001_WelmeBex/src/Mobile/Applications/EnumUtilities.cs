using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Reading enumeration values from text.
	/// </summary>
	internal static class EnumUtilities
	{
		/// <summary>
		/// The member of T that the text names (or whose number it is); defaultValue when it names none.
		/// </summary>
		internal static T ParseEnum<T>(string text, T defaultValue) where T : struct
		{
			T value;
			return Enum.TryParse(text, out value) ? value : defaultValue;
		}
	}
}

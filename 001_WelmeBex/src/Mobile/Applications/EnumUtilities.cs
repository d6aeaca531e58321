using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Reading enumeration values from text, and their descriptions.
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

		/// <summary>
		/// The description of the value (its <see cref="System.ComponentModel.DescriptionAttribute"/>); its name
		/// when it has none.
		/// </summary>
		internal static string Description(Enum value)
		{
			System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
			System.ComponentModel.DescriptionAttribute attribute = field == null ? null : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}
}

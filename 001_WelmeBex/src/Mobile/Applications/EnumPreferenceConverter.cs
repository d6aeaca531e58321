/*
 * Stores an enum preference as an Int32 preference: reads convert the enum to an int, and writes
 * rebuild the enum from the stored int.
 */
using System;

namespace WelmeBex.Mobile.Applications
{
	using System;

	internal class EnumPreferenceConverter<T> : Int32PreferenceConverter where T : struct, IConvertible
	{
		public EnumPreferenceConverter(string key, Func<T> getter, Action<T> enumSetter)
			: base(key, () => Convert.ToInt32(getter()), i => enumSetter((T)Enum.ToObject(typeof(T), i)))
		{
		}
	}
}

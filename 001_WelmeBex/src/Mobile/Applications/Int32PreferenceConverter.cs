/*
 * Adapts an int preference to text: the stored text is int.ToString(), and any text that
 * int.TryParse rejects is applied as 0.
 */
using System;

namespace WelmeBex.Mobile.Applications
{
    internal class Int32PreferenceConverter : PreferenceConverter
    {
        internal Int32PreferenceConverter(string key, Func<int> getter, Action<int> setter)
        {
            Key = key;
            GetValue = () => getter().ToString();

            SetValue = (s) =>
            {
                int value = 0;
                // Non-numeric, empty or out-of-range text leaves value at 0, and 0 is passed to
                // the setter.
                int.TryParse(s, out value);
                setter(value);
            };
        }
    }
}

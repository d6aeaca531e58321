using System;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Adapts a bool preference to text: the stored text is bool.ToString(), and any text that
    /// bool.TryParse rejects is applied as false.
    /// </summary>
    internal class BooleanPreferenceConverter : PreferenceConverter
    {
        internal BooleanPreferenceConverter(string key, Func<bool> getter, Action<bool> setter)
        {
            Key = key;
            GetValue = () => getter().ToString();

            SetValue = (s) =>
            {
                bool value = false;
                // A failed parse leaves value false, so empty or unknown text switches the
                // preference off instead of throwing.
                bool.TryParse(s, out value);
                setter(value);
            };
        }
    }
}

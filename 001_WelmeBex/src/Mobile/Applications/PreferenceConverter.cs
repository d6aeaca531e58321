using System;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Holds a key with string getter and setter delegates; both properties keep the delegate in
    /// private fields.
    /// </summary>
    internal class PreferenceConverter
    {
        internal string Key;
        internal Func<string> GetValue
        {
            get
            {
                return OriginalGetValue;
            }
            set
            {
                // The last assignment wins; setting it again replaces the earlier delegate.
                OriginalGetValue = value;
            }
        }

        internal Action<string> SetValue
        {
            get
            {
                return _setValue;
            }
            set
            {
                _setValue = value;
            }
        }

        private Func<string> OriginalGetValue;
        private Action<string> _setValue;

        static void SetNothing(string value)
        {

        }

        public PreferenceConverter()
        {
        }
    }
}

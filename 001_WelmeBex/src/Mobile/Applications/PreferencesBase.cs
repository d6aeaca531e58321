using System;
using System.Collections.Generic;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Base for the write-only preference classes; all writes go to ConfigurationManager.Storage.
    /// </summary>
    internal abstract class PreferencesBase
    {
        private readonly List<PreferenceConverter> preferenceConverters = new List<PreferenceConverter>();

        public PreferencesBase()
        {
        }

        /// <summary>
        /// One converter per preference stored with StoreValue: its key, its stored text, and how a text
        /// brought in by an import is applied.
        /// </summary>
        internal IList<PreferenceConverter> PreferenceConverters
        {
            get { return preferenceConverters; }
        }

        /// <summary>
        /// Stores the text under the key and keeps the key's converter, whose setValue turns a text back
        /// into the preference. Returns whether the stored text changed.
        /// </summary>
        protected bool StoreValue(string key, string value, Action<string> setValue)
        {
            PreferenceStore storage = ConfigurationManager.Storage;
            bool changed = storage.GetValueOrDefault<string>(key, null) != value;
            if (changed)
                storage.Set(key, value);

            preferenceConverters.RemoveAll(c => c.Key == key);
            preferenceConverters.Add(new PreferenceConverter { Key = key, GetValue = () => storage.GetValueOrDefault<string>(key, null), SetValue = setValue });
            return changed;
        }

        protected void SetString(string key, string value)
        {
            // Each overload passes its type through, so the stored type follows the setter chosen,
            // not the key.
            ConfigurationManager.Storage.Set(key, value);
        }

        protected void SetInt(string key, int value)
        {
            ConfigurationManager.Storage.Set(key, value);
        }

        protected void SetBool(string key, bool value)
        {
            ConfigurationManager.Storage.Set(key, value);
        }
    }
}

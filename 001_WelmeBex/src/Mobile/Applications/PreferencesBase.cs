namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Base for the write-only preference classes; all writes go to ConfigurationManager.Storage.
    /// </summary>
    internal abstract class PreferencesBase
    {
        public PreferencesBase()
        {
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

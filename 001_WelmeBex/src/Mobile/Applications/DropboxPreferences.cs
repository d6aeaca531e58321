/*
 * Keeps the cloud-sync user token and the CSV-log sync flag in the app's configuration storage
 * under fixed keys.
 */
namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Holder for the cloud-sync token and the flag for syncing CSV logs.
    /// </summary>
    internal class DropboxPreferences : PreferencesBase
    {
        private static readonly string UserTokenKey = "dropboxUserToken";
        private static readonly string SyncCsvLogsKey = "syncCsvLogsKey";

        internal string UserToken
        {
            get
            {
                // Returns null when no token has been stored, so callers can treat null as "not
                // linked".
                return ConfigurationManager.Storage.GetValueOrDefault<string>(UserTokenKey, null);
            }
            set
            {
                SetString(UserTokenKey, value);
            }
        }

        internal bool SyncCsvLogs
        {
            get
            {
                // Returns false when the key has never been written, so syncing is off by default.
                return ConfigurationManager.Storage.GetValueOrDefault(SyncCsvLogsKey, false);
            }
            set
            {
                SetBool(SyncCsvLogsKey, value);
            }
        }

        internal DropboxPreferences()
        {
        }
    }
}

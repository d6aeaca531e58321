namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Write-only holder for the cloud-sync token and the flag for syncing CSV logs.
    /// </summary>
    internal class DropboxPreferences : PreferencesBase
    {
        private static readonly string UserTokenKey = "dropboxUserToken";
        private static readonly string SyncCsvLogsKey = "syncCsvLogsKey";

        internal string UserToken
        {
            set
            {
                // A null token is passed through to storage unchanged.
                SetString(UserTokenKey, value);
            }
        }

        internal bool SyncCsvLogs
        {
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

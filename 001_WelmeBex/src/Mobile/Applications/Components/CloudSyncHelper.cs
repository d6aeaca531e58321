/*
 * Base class for cloud sync providers. Each subclass passes itself to Register, and callers pick
 * from RegisteredAvailableHelpers, which keeps only the helpers whose IsAvailable is true at that
 * moment. OnInitalized hooks the helper to the CSV logging manager's completed-file event.
 * UploadCsvLogFile sends a finished CSV log and its text twin through the subclass's UploadFile,
 * into a CsvLogs folder grouped by mode and PID.
 */
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.TripManagement;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;
using WelmeBex.Resources.General;

namespace WelmeBex.Mobile.Applications.Components
{
    internal abstract partial class CloudSyncHelper
    {
        /// <summary>
        /// One lock object per helper instance, not shared between helpers.
        /// </summary>
        private object SyncPendingFilesSyncLock = new object();
        private static readonly int ReSyncTimeThresholdMinutes;
        /// <summary>
        /// Shared by every helper type. Because it is a HashSet, registering the same instance
        /// twice keeps a single entry.
        /// </summary>
        private static HashSet<CloudSyncHelper> registeredHelpers = new HashSet<CloudSyncHelper>();

        internal abstract bool IsAvailable { get; }

        internal abstract string Name { get; }

        internal enum RemoteDirectory
        {
            CsvLogs,
            Share,
            Import,
            Export
        }

        protected internal abstract bool SyncCsvLogs { get; }

        protected abstract SynchronizationFlags PendingSynchronizationFlags { get; }

        protected abstract SynchronizationFlags CompleteSynchronizationFlags { get; }

        /// <summary>
        /// remoteSubDirectory may hold nested parts separated by '/', as UploadCsvLogFile passes
        /// mode and PID that way.
        /// </summary>
        internal abstract string UploadFile(string filePath, RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string remoteFileName = null);

        internal abstract List<FileNamePath> ListFiles(RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string searchPattern = null);

        internal abstract string GetFile(string remoteFilePath, string localFilePath = null);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Register(CloudSyncHelper helper)
        {
            registeredHelpers.Add(helper);
        }

        /// <summary>
        /// Evaluated again on each read, so a helper whose IsAvailable changes joins or leaves the
        /// result; each read builds a new list.
        /// </summary>
        internal static List<CloudSyncHelper> RegisteredAvailableHelpers => registeredHelpers.Where(h => h.IsAvailable).ToList();

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnInitalized()
        {
            var loggingManager = CsvLoggingManagerSupplements.LoggingManager;

            // If no logging manager exists when this runs, the helper is not told of completed
            // logs later. Each call adds one more subscription.
            if (loggingManager != null)
            {
                loggingManager.CsvLogFileCompleted += this.LoggingManager_CsvLogFileCompleted;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void UploadCsvLogFile(CSVLogEntry logEntry, string logFilePath)
        {
            // The text log is expected beside the CSV file, with the same name and only the
            // extension changed.
            var txtFilePath = Path.ChangeExtension(logFilePath, CsvLoggingManager.TextLogFileExtension);

            // Both files go under CsvLogs/<mode>/<pid>; for example, mode Live and PID 0C give the
            // subfolder Live/0C.
            this.UploadFile(logFilePath, RemoteDirectory.CsvLogs, string.Format(@"{0}/{1}", logEntry.ModeString, logEntry.PidString));
            this.UploadFile(txtFilePath, RemoteDirectory.CsvLogs, string.Format(@"{0}/{1}", logEntry.ModeString, logEntry.PidString));
        }
    }

    /// <summary>
    /// Name and path of one remote file, as ListFiles reports it.
    /// </summary>
    internal class FileNamePath
    {
        internal string Name { set; get; }

        internal string Path { set; get; }
    }
}

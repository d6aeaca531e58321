using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Class iCloudHelper is the cloud synchronization helper for iCloud.
    /// </summary>
    internal partial class iCloudHelper : CloudSyncHelper
    {
        /// <summary>
        /// The base URL of the cloud container.
        /// </summary>
        private NSUrl baseUrl;

        /// <summary>
        /// The single instance.
        /// </summary>
        private static iCloudHelper _instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="iCloudHelper" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private iCloudHelper ()
        {
            Register (this);
            OnInitalized ();
        }

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        internal static iCloudHelper Instance
        {
            // Lazy creation without a lock; two threads calling this at the same time for the
            // first time could each build an instance.
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The private constructor means this getter is the only way to obtain an instance.
                if (_instance == null)
                {
                    _instance = new iCloudHelper ();
                }

                return _instance;
            }
        }

        #region CloudSyncHelper Members

        /// <summary>
        /// Whether the user is signed in to iCloud (the app's container is there).
        /// </summary>
        internal override bool IsAvailable
        {
            get { return NSFileManager.DefaultManager.UbiquityIdentityToken != null; }
        }

        /// <summary>
        /// The service's name.
        /// </summary>
        internal override string Name
        {
            get { return "iCloud"; }
        }

        /// <summary>
        /// Whether finished CSV logs go to iCloud (the General preference); a preference whose key is not known
        /// cannot be read, and then they do not.
        /// </summary>
        protected internal override bool SyncCsvLogs
        {
            get
            {
                try
                {
                    return Preferences.Current.General.SyncCsvLogsToiCloud;
                }
                catch (ArgumentNullException)
                {
                    return false;
                }
            }
        }

        protected override SynchronizationFlags PendingSynchronizationFlags
        {
            get { return SynchronizationFlags.iCloudPending; }
        }

        protected override SynchronizationFlags CompleteSynchronizationFlags
        {
            get { return SynchronizationFlags.iCloudComplete; }
        }

        /// <summary>
        /// Copies the file into the container's Documents/remoteDirectory/remoteSubDirectory folder, under its own
        /// name unless another is given; returns its path there, or null when the file or the container is not
        /// there.
        /// </summary>
        internal override string UploadFile (string filePath, RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string remoteFileName = null)
        {
            string folder = remoteFolder (remoteDirectory, remoteSubDirectory);
            if (folder == null || !File.Exists (filePath))
                return null;

            Directory.CreateDirectory (folder);
            string remoteFilePath = Path.Combine (folder, remoteFileName ?? Path.GetFileName (filePath));
            File.Copy (filePath, remoteFilePath, true);
            return remoteFilePath;
        }

        /// <summary>
        /// The files of the container's folder that match the pattern (all without one).
        /// </summary>
        internal override List<FileNamePath> ListFiles (RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string searchPattern = null)
        {
            string folder = remoteFolder (remoteDirectory, remoteSubDirectory);
            if (folder == null || !Directory.Exists (folder))
                return new List<FileNamePath> ();

            return Directory.GetFiles (folder, searchPattern ?? "*").OrderBy (f => f)
                .Select (f => new FileNamePath { Name = Path.GetFileName (f), Path = f }).ToList ();
        }

        /// <summary>
        /// Copies a file of the container to the local path (the app's caches folder, under its name, without
        /// one) and returns that path.
        /// </summary>
        internal override string GetFile (string remoteFilePath, string localFilePath = null)
        {
            string localPath = localFilePath ?? Path.Combine (ApplicationPaths.CachesPath, Path.GetFileName (remoteFilePath));
            Directory.CreateDirectory (Path.GetDirectoryName (localPath));
            File.Copy (remoteFilePath, localPath, true);
            return localPath;
        }

        #endregion

        /// <summary>
        /// The container's folder of the remote directory (and subfolder); null while iCloud is not available.
        /// </summary>
        private string remoteFolder (RemoteDirectory remoteDirectory, string remoteSubDirectory)
        {
            baseUrl = NSFileManager.DefaultManager.GetUrlForUbiquityContainer (null);
            if (baseUrl == null)
                return null;

            string folder = Path.Combine (baseUrl.Path, "Documents", remoteDirectory.ToString ());
            return string.IsNullOrEmpty (remoteSubDirectory) ? folder : Path.Combine (folder, remoteSubDirectory);
        }
    }
}

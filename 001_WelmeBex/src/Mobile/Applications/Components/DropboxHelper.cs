using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.WebServices.Dtos.Common;
using WelmeBex.WebServices.Dtos.FileStorage;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// The cloud synchronization helper for Dropbox: the account the user linked (its token is a Dropbox
    /// preference), the files in its /remoteDirectory folders.
    /// </summary>
    internal class DropboxHelper : CloudSyncHelper
    {
        private static DropboxHelper instance;

        private DropboxHelper()
        {
            Register(this);
            OnInitalized();
        }

        /// <summary>
        /// The single instance.
        /// </summary>
        internal static DropboxHelper Instance
        {
            get { return instance ?? (instance = new DropboxHelper()); }
        }

        /// <summary>
        /// Raised when the account is unlinked.
        /// </summary>
        internal event EventHandler UnlinkAccountStatusChanged;

        /// <summary>
        /// Links the account the user signs in to.
        /// </summary>
        internal void LinkDropboxAccount()
        {
            Preferences.Current.Dropbox.UserToken = DropboxOAuth2Helper.SignInAsync().Result.AccessToken;
        }

        /// <summary>
        /// Unlinks the account: its token is revoked and forgotten.
        /// </summary>
        internal void UnlinkDropboxAccount()
        {
            DropboxOAuth2Helper.RevokeTokenAsync(Preferences.Current.Dropbox.UserToken).Wait();
            Preferences.Current.Dropbox.UserToken = null;
            EventHandler handler = UnlinkAccountStatusChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Uploads the file to the /Share folder of the linked account, in the background, without asking the user
        /// to link one: with no account linked the result is empty. A refused upload fails the task.
        /// </summary>
        internal Task<GenericResult<UploadFileToDropboxResponse>> UploadFileToDropboxWithoutAuthorization(UploadFile uploadFile)
        {
            return Task.Run(() =>
            {
                if (!IsAvailable)
                    return new GenericResult<UploadFileToDropboxResponse>(null);

                using (DropboxClient client = new DropboxClient(Preferences.Current.Dropbox.UserToken))
                using (MemoryStream body = new MemoryStream(uploadFile.Data))
                {
                    string path = remoteFolder(RemoteDirectory.Share, null) + "/" + uploadFile.FileName;
                    return new GenericResult<UploadFileToDropboxResponse>(new UploadFileToDropboxResponse { Path = client.Files.UploadAsync(path, WriteMode.Overwrite, body).Result.PathDisplay });
                }
            });
        }

        #region CloudSyncHelper Members

        /// <summary>
        /// Whether an account is linked.
        /// </summary>
        internal override bool IsAvailable
        {
            get { return !string.IsNullOrEmpty(Preferences.Current.Dropbox.UserToken); }
        }

        /// <summary>
        /// The service's name.
        /// </summary>
        internal override string Name
        {
            get { return "Dropbox"; }
        }

        /// <summary>
        /// Whether finished CSV logs go to Dropbox (the Dropbox preference).
        /// </summary>
        protected internal override bool SyncCsvLogs
        {
            get { return IsAvailable && Preferences.Current.Dropbox.SyncCsvLogs; }
        }

        protected override SynchronizationFlags PendingSynchronizationFlags
        {
            get { return SynchronizationFlags.DropboxPending; }
        }

        protected override SynchronizationFlags CompleteSynchronizationFlags
        {
            get { return SynchronizationFlags.DropboxComplete; }
        }

        /// <summary>
        /// Uploads the file to /remoteDirectory/remoteSubDirectory, under its own name unless another is given;
        /// returns its path there, or null when the file is not there.
        /// </summary>
        internal override string UploadFile(string filePath, RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string remoteFileName = null)
        {
            if (!File.Exists(filePath))
                return null;

            using (DropboxClient client = new DropboxClient(Preferences.Current.Dropbox.UserToken))
            using (FileStream body = File.OpenRead(filePath))
            {
                return client.Files.UploadAsync(remoteFolder(remoteDirectory, remoteSubDirectory) + "/" + (remoteFileName ?? Path.GetFileName(filePath)), WriteMode.Overwrite, body).Result.PathDisplay;
            }
        }

        /// <summary>
        /// The files of the folder that match the pattern (all without one); none when the folder is not there.
        /// </summary>
        internal override List<FileNamePath> ListFiles(RemoteDirectory remoteDirectory, string remoteSubDirectory = null, string searchPattern = null)
        {
            using (DropboxClient client = new DropboxClient(Preferences.Current.Dropbox.UserToken))
            {
                try
                {
                    return client.Files.ListFolderAsync(remoteFolder(remoteDirectory, remoteSubDirectory)).Result.Entries
                        .Where(e => e.IsFile && FileSystemName.MatchesSimpleExpression(searchPattern ?? "*", e.Name))
                        .Select(e => new FileNamePath { Name = e.Name, Path = e.PathDisplay }).ToList();
                }
                catch (AggregateException ex) when (ex.InnerException is DirectoryNotFoundException)
                {
                    return new List<FileNamePath>();
                }
            }
        }

        /// <summary>
        /// Downloads a file to the local path (the app's caches folder, under its name, without one) and returns
        /// that path.
        /// </summary>
        internal override string GetFile(string remoteFilePath, string localFilePath = null)
        {
            string localPath = localFilePath ?? Path.Combine(ApplicationPaths.CachesPath, Path.GetFileName(remoteFilePath));
            using (DropboxClient client = new DropboxClient(Preferences.Current.Dropbox.UserToken))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                File.WriteAllBytes(localPath, client.Files.DownloadAsync(remoteFilePath).Result.GetContentAsByteArrayAsync().Result);
            }
            return localPath;
        }

        #endregion

        private static string remoteFolder(RemoteDirectory remoteDirectory, string remoteSubDirectory)
        {
            return "/" + remoteDirectory + (string.IsNullOrEmpty(remoteSubDirectory) ? string.Empty : "/" + remoteSubDirectory);
        }
    }
}

using System.IO;
using System.Linq;
using Foundation;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Singleton owning the intermediate download and persisted content directories.
	/// </summary>
	internal class InAppPurchaseFileUtilities
	{
		#region private fields
		internal static readonly string ManifestFile = "manifest.xml";
		/// <summary>
		/// Per-instance lock object; with the singleton there is one lock for all directory work.
		/// </summary>
		object fileDirectorySyncLock = new object();
		string intermediateDownloadDirectory;
		string persistedContentDirectory;
		static InAppPurchaseFileUtilities instance;
		#endregion
		
		#region exposed properties
		internal string IntermediateDownloadDirectory
		{
			get
			{
				return intermediateDownloadDirectory;
			}
			set
			{
				intermediateDownloadDirectory = value;
			}
		}
		internal string PersistedContentDirectory
		{
			get
			{
				return persistedContentDirectory;
			}
			set
			{
				persistedContentDirectory = value;
			}
		}

		/// <summary>
		/// Whether content was downloaded and not kept yet: the intermediate download directory holds some.
		/// </summary>
		internal bool AreIntermediateDownloadsAvailable
		{
			get
			{
				lock (fileDirectorySyncLock)
				{
					return Directory.Exists(intermediateDownloadDirectory) && Directory.EnumerateFileSystemEntries(intermediateDownloadDirectory).Any();
				}
			}
		}
		#endregion

		#region content
		/// <summary>
		/// Where the product's content is downloaded to: its folder in the intermediate download directory.
		/// </summary>
		internal string IntermediateContentPath(string productIdentifier)
		{
			return Path.Combine(intermediateDownloadDirectory, productIdentifier);
		}

		/// <summary>
		/// Where the version of the product's content is kept: Product/Version in the persisted content directory.
		/// </summary>
		internal string PersistedContentPath(string productIdentifier, string contentVersion)
		{
			return Path.Combine(persistedContentDirectory, productIdentifier, contentVersion);
		}

		/// <summary>
		/// Keeps the product's downloaded content as that version: its intermediate folder becomes the version's
		/// folder in the persisted content directory, in place of any there before.
		/// </summary>
		internal void MoveToPersistedContentDirectory(string productIdentifier, string contentVersion)
		{
			lock (fileDirectorySyncLock)
			{
				string target = PersistedContentPath(productIdentifier, contentVersion);
				if (Directory.Exists(target))
					Directory.Delete(target, true);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				Directory.Move(IntermediateContentPath(productIdentifier), target);
			}
		}
		#endregion
		
		#region singleton implementation
		/// <summary>
		/// Lazily created without locking; concurrent first access could create more than one
		/// instance.
		/// </summary>
		internal static InAppPurchaseFileUtilities Instance
		{
			get
			{
				return instance ?? (instance = new InAppPurchaseFileUtilities());
			}
		}
		InAppPurchaseFileUtilities()
		{
		}
		#endregion
	}
}

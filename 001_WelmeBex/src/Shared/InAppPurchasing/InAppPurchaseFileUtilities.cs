using Foundation;
using ZipArchive;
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
			set
			{
				intermediateDownloadDirectory = value;
			}
		}
		internal string PersistedContentDirectory
		{
			set
			{
				persistedContentDirectory = value;
			}
		}

		/// <summary>
		/// Get-only auto-property with no setter, so it keeps its default value.
		/// </summary>
		internal bool AreIntermediateDownloadsAvailable
		{
			get;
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

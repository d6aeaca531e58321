using System;
using System.IO;
using Foundation;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	internal class SharedDatabaseDownloadHelper : IAddOnDownloader
	{
		#region private fields
		/// <summary>
		/// Format arguments: {0} is the version number after "v", {1} the file name.
		/// </summary>
		static readonly string DownloadSharedDatabaseFeatureBaseUrlFormatString = ConstantsDatabase.DownloadSharedDatabaseBaseUrl + "v{0}/{1}";
		static SharedDatabaseDownloadHelper instance;
		#endregion
		
		#region singleton implementation
		internal static SharedDatabaseDownloadHelper Instance 
		{
			get 
			{
				// Lazily created on first access with no locking, so first use from two threads
				// may create two instances.
				return instance ?? (instance = new SharedDatabaseDownloadHelper());
			}
		}
		SharedDatabaseDownloadHelper ()
		{
		}
		#endregion

		#region downloads
		/// <summary>
		/// The name of the product's content file in the shared database (and on the content service).
		/// </summary>
		internal static string ContentFileName(string productIdentifier)
		{
			return Constants.SharedDatabaseVersionFilenameSuffix + productIdentifier;
		}

		/// <summary>
		/// Downloads the version of the feature's content the content service has now into the directory; the
		/// returned action stops the download.
		/// </summary>
		public Action DownloadFeature(string featureIdentifier, string localFileDirectory, Action<string, int, long, long> progressPercentageUpdater, Action<string, Exception> downloadComplete)
		{
			string fileName = ContentFileName(featureIdentifier);
			return FeatureDownloadManager.Download(
				() => string.Format(DownloadSharedDatabaseFeatureBaseUrlFormatString, FeatureDownloadManager.GetContentVersion(fileName) ?? throw new FileNotFoundException("The content service has no " + fileName + "."), fileName),
				Path.Combine(localFileDirectory, fileName),
				(percentage, bytesReceived, totalBytesToReceive) => progressPercentageUpdater(featureIdentifier, percentage, bytesReceived, totalBytesToReceive),
				error => downloadComplete(featureIdentifier, error));
		}

		/// <summary>
		/// Downloads the version of the add-on's content into its intermediate folder, telling the callback as the
		/// download starts, progresses and completes or fails.
		/// </summary>
		public void DownloadAddOn(string productIdentifier, Action<ProgressHandle> progressUpdated, string contentVersion)
		{
			string fileName = ContentFileName(productIdentifier);
			string directory = InAppPurchaseFileUtilities.Instance.IntermediateContentPath(productIdentifier);
			progressUpdated(new ProgressHandle { DownloadStarted = true, DownloadPath = directory });
			FeatureDownloadManager.Download(
				() => string.Format(DownloadSharedDatabaseFeatureBaseUrlFormatString, contentVersion, fileName),
				Path.Combine(directory, fileName),
				(percentage, bytesReceived, totalBytesToReceive) => progressUpdated(new ProgressHandle { PercentDownloadComplete = percentage, DownloadPath = directory }),
				error => progressUpdated(new ProgressHandle { DownloadComplete = error == null, DownloadFailed = error != null, DownloadPath = directory }));
		}
		#endregion
	}

	/// <summary>
	/// How far a download got: started, a progress tick, complete or failed.
	/// </summary>
	internal class ProgressHandle
	{
		internal bool DownloadStarted { get; set; }
		internal bool DownloadComplete { get; set; }
		internal bool DownloadFailed { get; set; }
		internal int PercentDownloadComplete { get; set; }

		/// <summary>
		/// The folder the content is downloaded into.
		/// </summary>
		internal string DownloadPath { get; set; }
	}
}

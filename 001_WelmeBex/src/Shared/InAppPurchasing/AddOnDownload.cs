using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Download tied to add-on products. The status log, identifiers and update handler are passed
	/// straight to the base constructor.
	/// </summary>
	class AddOnDownload : Download
	{
		IAddOnDownloader downloader;

		/// <summary>
		/// The add-ons' content comes from the shared database, through its downloader.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AddOnDownload(IStatusLog statusLog, List<string> productIdentifiers, IHandleDownloadUpdates downloadUpdatesHandler)
			: base(statusLog, productIdentifiers, downloadUpdatesHandler)
		{
			addOnDownloader = SharedDatabaseDownloadHelper.Instance;
		}

		/// <summary>
		/// Write-only: the downloader can be replaced but not read back through this property.
		/// </summary>
		IAddOnDownloader addOnDownloader { [MethodImpl(MethodImplOptions.NoInlining)] set { downloader = value; } }

		/// <summary>
		/// Takes a single identifier, while the base class is built with a list of them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void StartDownload(string productIdentifier)
		{
			State = DownloadState.Active;
			DownloadUpdatesHandler.OnDownloadStarted(this);
			CancelDownloadAction = downloader.DownloadFeature(productIdentifier, InAppPurchaseFileUtilities.Instance.IntermediateContentPath(productIdentifier), HandleDownloadProgressUpdated, HandleDownloadCompleted);
		}
	}
}

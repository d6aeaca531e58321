using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelmeBex.Mobile.Applications;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// View model for one product. It can track several downloads at once through its list.
	/// </summary>
	class InAppProductViewModel
	{
		List<IDownloadInfo> downloadInfo;
		InAppProduct inAppProduct;

		internal List<IDownloadInfo> DownloadInfo { [MethodImpl(MethodImplOptions.NoInlining)] set { downloadInfo = value; } }
		
		/// <summary>
		/// Public, while the other members are internal.
		/// </summary>
		public string FormattedDownloadStatusString { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }

		internal float DownloadPercentage { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }
		
		/// <summary>
		/// Only this class can assign the product; the constructor receives it.
		/// </summary>
		internal InAppProduct InAppProduct { get { return inAppProduct; } [MethodImpl(MethodImplOptions.NoInlining)] private set { inAppProduct = value; } }
		List<string> supportedVehicles;
		
		/// <summary>
		/// Stores the caller's list reference; it does not copy it.
		/// </summary>
		internal List<string> SupportedVehicles { [MethodImpl(MethodImplOptions.NoInlining)] set { supportedVehicles = value; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductViewModel(InAppProduct product)
		{
			InAppProduct = product;
			DownloadStatus = new DownloadStatus();
		}

		#region product
		/// <summary>
		/// The product.
		/// </summary>
		internal InAppProduct Product
		{
			get { return inAppProduct; }
		}

		internal string ProductIdentifier
		{
			get { return inAppProduct.ProductIdentifier; }
		}

		internal string Identifier
		{
			get { return inAppProduct.ProductIdentifier; }
		}

		/// <summary>
		/// The App Store's name of the product; its identifier until the App Store answered.
		/// </summary>
		internal string Title
		{
			get { return string.IsNullOrEmpty(inAppProduct.Title) ? inAppProduct.ProductIdentifier : inAppProduct.Title; }
		}

		internal string Description
		{
			get { return inAppProduct.Description; }
		}

		/// <summary>
		/// The App Store's price of the product, in its currency.
		/// </summary>
		internal string DisplayPrice
		{
			get { return inAppProduct.FormattedPrice; }
		}

		/// <summary>
		/// Whether the product's content comes from the shared database (its category's).
		/// </summary>
		internal bool UsesSharedDatabase { get; set; }

		internal bool IsASharedDatabaseProduct
		{
			get { return UsesSharedDatabase; }
		}

		/// <summary>
		/// Whether the product is map data of the shared database that the App Store gives for nothing.
		/// </summary>
		internal bool IsFreeMapProduct
		{
			get { return UsesSharedDatabase && inAppProduct.Product != null && inAppProduct.Product.Price.DoubleValue == 0; }
		}

		/// <summary>
		/// The name of the product's content file: for a shared database product, that of the shared database's
		/// content (<see cref="SharedDatabaseDownloadHelper.ContentFileName"/>).
		/// </summary>
		internal string FileName
		{
			get { return UsesSharedDatabase ? SharedDatabaseDownloadHelper.ContentFileName(ProductIdentifier) : ProductIdentifier; }
		}

		/// <summary>
		/// Takes the App Store's product, once it answered.
		/// </summary>
		internal void SetProduct(InAppProduct product)
		{
			InAppProduct = product;
			onChanged();
		}

		/// <summary>
		/// Raised (on any thread) when the product's purchase or download changed.
		/// </summary>
		internal event EventHandler Changed;

		void onChanged()
		{
			var handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region purchase
		internal bool HasBeenPurchased
		{
			get { return inAppProduct.WasPurchased; }
		}

		internal ProductAvailabilityStatus ProductAvailabilityStatus
		{
			get { return inAppProduct.ProductAvailabilityStatus; }
		}

		/// <summary>
		/// What the product's row shows: whether it can be bought, and was.
		/// </summary>
		internal ProductAvailabilityStatus DisplayState
		{
			get { return ProductAvailabilityStatus; }
		}

		/// <summary>
		/// Whether a purchase of the product was asked for and has not ended yet.
		/// </summary>
		internal bool IsPurchasing { get; private set; }

		/// <summary>
		/// Asks the App Store to sell the product.
		/// </summary>
		internal void Purchase()
		{
			IsPurchasing = true;
			onChanged();
			AppWide.InAppPurchaseHelper.PurchaseProduct(ProductIdentifier);
		}

		/// <summary>
		/// The App Store sold (or restored) the product: its feature is licensed.
		/// </summary>
		internal void PurchaseCompleted()
		{
			IsPurchasing = false;
			LicenseController.Instance.LicenseFeature(ProductIdentifier);
			onChanged();
		}

		internal void OnPurchaseFailedOrUserCanceled()
		{
			IsPurchasing = false;
			onChanged();
		}

		/// <summary>
		/// The price as the row shows it: none when the download manager (the in-app purchase helper) hides prices.
		/// </summary>
		internal string GetFormattedPrice(IDownloadManager downloadManager)
		{
			InAppPurchaseHelper helper = downloadManager as InAppPurchaseHelper;
			return helper != null && helper.ShouldHidePrice ? string.Empty : DisplayPrice;
		}
		#endregion

		#region content
		/// <summary>
		/// The version of the product's content to download: the one the content service has; null when unknown.
		/// </summary>
		internal string ContentVersionToDownload
		{
			get { return AppWide.InAppPurchaseHelper.GetContentVersionToDownload(ProductIdentifier); }
		}

		internal bool HasContentVersionToDownload
		{
			get { return ContentVersionToDownload != null; }
		}

		/// <summary>
		/// The content service told the version of the product's content.
		/// </summary>
		internal void OnContentVersionKnown()
		{
			onChanged();
		}

		/// <summary>
		/// How far the download of the product's content got.
		/// </summary>
		internal DownloadState State { get; private set; }

		/// <summary>
		/// What the product's download button does: it follows the download's state.
		/// </summary>
		internal DownloadState ButtonState
		{
			get { return State; }
		}

		/// <summary>
		/// Why a download waits or stopped.
		/// </summary>
		internal DownloadStatus DownloadStatus { get; private set; }

		/// <summary>
		/// The download under way; null when none is.
		/// </summary>
		internal IDownloadInfo DownloadProgress { get; private set; }

		/// <summary>
		/// The download under way that reports on its own (off the App Store); null when none is.
		/// </summary>
		internal IDownloadInfo BackgroundDownloadProgress { get; private set; }

		/// <summary>
		/// Where the content is being downloaded to.
		/// </summary>
		internal string DownloadPath { get; private set; }

		/// <summary>
		/// Downloads the content from the App Store, through the in-app purchase helper.
		/// </summary>
		internal void StartStoreDownload()
		{
			AppWide.InAppPurchaseHelper.StartStoreDownload(ProductIdentifier);
		}

		internal void OnDownloadStarted(string downloadPath, string contentVersion)
		{
			DownloadPath = downloadPath;
			updateDownload(DownloadState.Active, 0, "Downloading version " + contentVersion);
		}

		internal void OnDownloadUpdated(int percentDownloadComplete)
		{
			updateDownload(DownloadState.Active, percentDownloadComplete, "Downloading " + percentDownloadComplete + "%");
		}

		/// <summary>
		/// A download reporting on its own started; it is this product's when it serves its identifier.
		/// </summary>
		internal void OnDownloadStarted(IDownloadInfo downloadInfo)
		{
			if (!downloadInfo.ProductIdentifiers.Contains(ProductIdentifier))
				return;
			BackgroundDownloadProgress = downloadInfo;
			OnDownloadUpdated(downloadInfo);
		}

		internal void OnDownloadUpdated(IDownloadInfo downloadInfo)
		{
			if (!downloadInfo.ProductIdentifiers.Contains(ProductIdentifier))
				return;
			bool ended = downloadInfo.State == DownloadState.Completed || downloadInfo.State == DownloadState.Failed || downloadInfo.State == DownloadState.Canceled;
			DownloadProgress = ended ? null : downloadInfo;
			if (ended)
				BackgroundDownloadProgress = null;
			updateDownload(downloadInfo.State, downloadInfo.DownloadPercentage, downloadInfo.FormattedDownloadStatusString);
			if (downloadInfo.State == DownloadState.Completed)
				OnCompleteTransactionDownloadOrUnzipAttemptFinished();
		}

		internal void OnDownloadCancelled(string productIdentifier)
		{
			if (productIdentifier != ProductIdentifier)
				return;
			DownloadProgress = null;
			BackgroundDownloadProgress = null;
			updateDownload(DownloadState.Canceled, DownloadPercentage, "Download stopped");
		}

		/// <summary>
		/// The content was downloaded and kept: the licence records it, with its version.
		/// </summary>
		internal void OnCompleteTransactionDownloadOrUnzipAttemptFinished()
		{
			LicenseController.Instance.SetFeatureDownloaded(ProductIdentifier, ContentVersionToDownload);
			DownloadProgress = null;
			updateDownload(DownloadState.Completed, 100, "Downloaded");
		}

		internal void OnAnyDownloadFailed()
		{
			DownloadProgress = null;
			updateDownload(DownloadState.Failed, DownloadPercentage, "Download failed");
		}

		internal void ProductContentDownloadFailed(InAppProductHelperException error)
		{
			DownloadProgress = null;
			updateDownload(DownloadState.Failed, DownloadPercentage, "Download failed: " + error.Message);
		}

		/// <summary>
		/// The content waits for a network it may be downloaded on.
		/// </summary>
		internal void OnWaitingOnContentDownload()
		{
			DownloadStatus.SubStatus = DownloadSubStatus.DownloadPausedAsNeedsNetworkAccess;
			updateDownload(DownloadState.Waiting, DownloadPercentage, "Waiting for Wi-Fi");
		}

		void updateDownload(DownloadState state, float percentage, string status)
		{
			State = state;
			DownloadPercentage = percentage;
			FormattedDownloadStatusString = status;
			if (state != DownloadState.Waiting)
				DownloadStatus.SubStatus = DownloadSubStatus.None;
			onChanged();
		}
		#endregion
	}
}

using System;
using Foundation;
using StoreKit;
using System.IO;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	internal class InAppProduct
	{
		#region private fields
		string productIdentifier;
		string downloadContentVersion;
		bool usesSharedDatabase;
		SKProduct product;
		#endregion
		
		internal bool WasContentDownloaded 
		{ 
			get 
			{ 
				// True only when the store reports the feature licensed and its content
				// downloaded; purchase alone is not enough.
				return  LicenseController.Instance.IsFeatureLicensedAndDownloaded(ProductIdentifier);
			} 
		}
		
		internal bool WasPurchasedButNotDownloaded
		{
			get
			{
				return LicenseController.Instance.IsFeatureLicensedButNotDownloaded(ProductIdentifier);
			}
		}
		
		internal bool WasPurchasedAndNewContentDownloadIsAvailable 
		{
			get
			{
				return IsNewContentAvailable
					&& LicenseController.Instance.IsFeatureLicensedAndDownloaded(ProductIdentifier);
			}
		}
		
		internal bool WasPurchasedButDoesNotRequireDownloadOrUpdate
		{
			get
			{
				// Licensed and downloaded, but with no content version there is nothing to fetch
				// or update.
				var isNotDownloadableButIsLicensed = LicenseController.Instance.IsFeatureLicensedAndDownloaded(ProductIdentifier) && !IsDownloadable;
				// Licensed, not downloaded, and the license reports no newer version, so no
				// download is offered.
				var isDownloadableButUpdateDoesNotRequireDownload = !WasContentDownloaded && LicenseController.Instance.IsFeatureLicensed(ProductIdentifier) && !IsNewContentAvailable;
				
				return isNotDownloadableButIsLicensed || isDownloadableButUpdateDoesNotRequireDownload;
			}
		}
		
		#region exposed properties
		internal string DownloadContentVersion
		{
			get { return downloadContentVersion; }
			private set { downloadContentVersion = value; }
		}
		
		internal bool UsesSharedDatabase
		{
			get { return usesSharedDatabase; }
			private set { usesSharedDatabase = value; }
		}
		public SKProduct Product
		{
			get { return product; }
			private set { product = value; }
		}
		public string ProductIdentifier
		{
			get { return productIdentifier; }
			private set { productIdentifier = value; }
		}
		
		public string Title 
		{ 
			get
			{
				return Product != null ? Product.LocalizedTitle : "";
			}
		}
		
		public string Description
		{
			get
			{
				return Product != null ? Product.LocalizedDescription : "";
			}
		}

		public bool IsNewContentAvailable
		{
			get
			{
				// Compares the license's recorded version against this product's content version;
				// an empty version reaches the controller unchanged.
				return LicenseController.Instance.VersionForDownloadableFeatureLicenseIsOutOfDate(ProductIdentifier, DownloadContentVersion);
			}
		}
		
		public bool IsDownloadable
		{
			get
			{
				// Any non-empty content version means the product ships downloadable content.
				return !string.IsNullOrEmpty(DownloadContentVersion);
			}
		}
		
		public string FormattedPrice
		{
			get
			{
				return Product != null ? Product.LocalizedPrice() : "";
			}
		}
		
		internal string FormattedDownloadSize
		{
			get
			{
				try
				{
					// A partly or fully fetched temp file is measured first, so the size shown
					// matches what is on disk; otherwise the size comes from the server.
					var downloadContentFileName = 
						FeatureDownloadManager.DownloadTempFileLocation(ProductIdentifier, DownloadContentVersion);
					long byteSize;
					if(File.Exists(downloadContentFileName))
						byteSize = new FileInfo(downloadContentFileName).Length;
					else
						byteSize = LicenseController.Instance.GetVersionedContentAmountHTTPBytes(ProductIdentifier, DownloadContentVersion);
					// Integer division picks the unit, then a double division formats it. Example:
					// 1,572,864 bytes gives kb 1536, mb 1, gb 0, so "1.50 MB".
					var kbSize = byteSize/1024;
					var mbSize = kbSize/1024;
					var gbSize = mbSize/1024;
					if(gbSize > 0)
						return string.Format("{0} GB", (kbSize/1024D/1024D).ToString("####.00"));
					else if(mbSize > 0)
						return string.Format("{0} MB", (kbSize/1024D).ToString("####.00"));
					else if(kbSize > 0)
						return string.Format("{0} KB", (byteSize / (1024D)).ToString("####.00"));
					else
						return string.Format("{0} bytes", byteSize.ToString());
				}
				catch(Exception ex)
				{
					// Any failure in the lookup or measuring is logged and shown as "N/A" rather
					// than thrown to the UI.
					FileUtilities.WriteToLog("Error determining version file size: " + ex.Message);
					return "N/A";
				}
			}
		}

		public bool WasPurchased 
		{ 
			get 
			{ 
				return  LicenseController.Instance.IsFeatureLicensed(ProductIdentifier);
			} 
		}

		/// <summary>
		/// The product's name in the App Store.
		/// </summary>
		internal string Name { get; set; }

		/// <summary>
		/// The catalogue's description of the product; null for a product the catalogue does not name.
		/// </summary>
		internal InAppProductMetadata ProductMetadata
		{
			get { return InAppProductMetadata.Find(ProductIdentifier); }
		}

		/// <summary>
		/// The kind of product, as the catalogue has it (an add-on for a product it does not name).
		/// </summary>
		internal InAppProductCategoryType ProductType
		{
			get { return ProductMetadata == null ? InAppProductCategoryType.AddOn : ProductMetadata.CategoryType; }
		}

		/// <summary>
		/// Unavailable when the App Store does not sell it to this app; else purchased or not.
		/// </summary>
		internal ProductAvailabilityStatus ProductAvailabilityStatus
		{
			get
			{
				if (unauthorized)
					return ProductAvailabilityStatus.Unavailable;
				return WasPurchased ? ProductAvailabilityStatus.Purchased : ProductAvailabilityStatus.NotPurchased;
			}
		}

		/// <summary>
		/// The purchase the App Store receipt lists for the product; null when it lists none.
		/// </summary>
		internal InAppPurchase PurchaseReceipt { get; private set; }

		/// <summary>
		/// Why the App Store's download of the product's content failed; null when it did not.
		/// </summary>
		internal InAppPurchaseDownloadException DownloadError { get; private set; }

		/// <summary>
		/// The App Store's download of the product's content under way; null when there is none.
		/// </summary>
		internal InAppPurchaseDownload DownloadStatus { get; private set; }
		#endregion

		#region purchase state
		bool unauthorized;

		/// <summary>
		/// The App Store does not sell the product to this app.
		/// </summary>
		internal void SetProductAsUnauthorized()
		{
			unauthorized = true;
		}

		/// <summary>
		/// The receipt lists the purchase of the product: its feature is licensed.
		/// </summary>
		internal void SetPurchaseReceipt(InAppPurchase purchase)
		{
			PurchaseReceipt = purchase;
			LicenseController.Instance.LicenseFeature(ProductIdentifier);
		}

		/// <summary>
		/// The receipt lists no purchase of the product.
		/// </summary>
		internal void SetProductAsNotPurchased()
		{
			PurchaseReceipt = null;
		}

		/// <summary>
		/// The App Store's download of the product's content failed.
		/// </summary>
		internal void SetDownloadError(InAppPurchaseDownloadException error)
		{
			DownloadError = error;
		}

		/// <summary>
		/// The App Store's download of the product's content is under way.
		/// </summary>
		internal void SetDownloadStatus(InAppPurchaseDownload download)
		{
			DownloadStatus = download;
		}
		#endregion
		
		#region constructors	
		public InAppProduct(SKProduct product, bool usesSharedDatabase, string downloadVersion)
		{
			Product = product;
			// The identifier is copied from the store product, so product must not be null here.
			ProductIdentifier = product.ProductIdentifier;
			this.usesSharedDatabase = usesSharedDatabase;
			DownloadContentVersion = downloadVersion;
		}
		/// <summary>
		/// Identifier-only products have no store product, no content version and are not
		/// downloadable; Title, Description and FormattedPrice return empty strings.
		/// </summary>
		public InAppProduct(string productIdentifier)
		{
			ProductIdentifier = productIdentifier;
		}
		#endregion
	}
}

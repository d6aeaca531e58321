using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Foundation;
using StoreKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities;
using WelmeBex.Utilities.InApp;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The app's catalogue of products, the manager as the in-app purchase helper makes it, and the content of the
	/// products from the vendor's content service.
	/// </summary>
	public partial class InAppPurchaseManager
	{
		#region Catalogue

		/// <summary>
		/// The adapter's add-ons: one per adapter feature (<see cref="OBDLinkAdapterFeatures"/>), each an
		/// enhanced network whose definitions come from the shared database.
		/// </summary>
		internal static readonly InAppProductCategory AddOnProductCategory = makeCatalogueCategory("Add-Ons", "Enhanced networks of the adapter, with their definitions.", InAppProductCategoryType.AddOn, true,
			Enum.GetNames(typeof(OBDLinkAdapterFeatures)).Select(AddOnProductIdentifier));

		/// <summary>
		/// The pro version: pro logging.
		/// </summary>
		internal static readonly InAppProductCategory ProLoggingProductCategory = makeCatalogueCategory("Pro Logging", "The pro version: logging of every PID.", InAppProductCategoryType.ProLogging, false,
			new[] { ProLoggingProductIdentifier });

		/// <summary>
		/// Diagnostic reports as PDF.
		/// </summary>
		internal static readonly InAppProductCategory PDFReportProductCategory = makeCatalogueCategory("PDF Reports", "Diagnostic reports as PDF.", InAppProductCategoryType.PDFReport, false,
			new[] { InAppPurchaseHelper.BundleIdentifier + ".pdfreport" });

		/// <summary>
		/// The product of the pro version.
		/// </summary>
		internal static string ProLoggingProductIdentifier
		{
			get { return InAppPurchaseHelper.BundleIdentifier + ".prologging"; }
		}

		/// <summary>
		/// The categories of the catalogue, in order, as the product identifiers to ask the App Store about.
		/// </summary>
		internal static List<InAppProductIdentifierCategory> CatalogueProductCategories
		{
			get
			{
				return new[] { AddOnProductCategory, ProLoggingProductCategory, PDFReportProductCategory }
					.Select(category => new InAppProductIdentifierCategory(category.Name, category.Description, category.Products.Select(product => product.ProductIdentifier).ToList(), category.Restrictions, category.UsesSharedDatabase) { CategoryType = category.CategoryType })
					.ToList();
			}
		}

		/// <summary>
		/// The product of the adapter feature (its name).
		/// </summary>
		internal static string AddOnProductIdentifier(string feature)
		{
			return InAppPurchaseHelper.BundleIdentifier + ".addon." + feature;
		}

		static InAppProductCategory makeCatalogueCategory(string name, string description, InAppProductCategoryType categoryType, bool usesSharedDatabase, IEnumerable<string> productIdentifiers)
		{
			List<InAppProduct> products = productIdentifiers.Select(productIdentifier =>
			{
				new InAppProductMetadata(productIdentifier, 0, new string[0]) { CategoryType = categoryType };
				return new InAppProduct(productIdentifier);
			}).ToList();
			return new InAppProductCategory(name, description, products, null, usesSharedDatabase) { CategoryType = categoryType };
		}

		#endregion

		#region Construction

		readonly IHandleDownloadUpdates downloadUpdatesHandler;
		readonly IHoldProductCategories productCategoriesHolder;
		readonly Dictionary<string, AddOnDownload> addOnDownloads = new Dictionary<string, AddOnDownload>();

		/// <summary>
		/// The manager of the app's products (bundle identifier): the content is downloaded to the intermediate
		/// directory and kept in the persisted one; the downloads that report on their own report to the handler,
		/// and the holder has the categories to ask the App Store about.
		/// </summary>
		internal InAppPurchaseManager(string bundleIdentifier, IStatusLog statusLog, string intermediateDownloadDirectory, string persistedContentDirectory, IHandleDownloadUpdates downloadUpdatesHandler, IHoldProductCategories productCategoriesHolder)
			: this(statusLog)
		{
			statusLog.Debug("In-app purchases of " + bundleIdentifier);
			InAppPurchaseFileUtilities.Instance.IntermediateDownloadDirectory = intermediateDownloadDirectory;
			InAppPurchaseFileUtilities.Instance.PersistedContentDirectory = persistedContentDirectory;
			this.downloadUpdatesHandler = downloadUpdatesHandler;
			this.productCategoriesHolder = productCategoriesHolder;
			InAppPurchaseReceiptHelper.Instance.ReceiptVerified += (sender, e) =>
			{
				var handler = ReceiptVerified;

				if (handler != null)
					handler(this, e);
			};
		}

		#endregion

		#region Inventory

		/// <summary>
		/// The app's inventory query: the first asks the App Store about the catalogue, a later one asks it again
		/// about the same products; the answer comes through the in-app purchase helper's events.
		/// </summary>
		internal static void QueryInventory()
		{
			InAppPurchaseHelper helper = AppWide.InAppPurchaseHelper;
			helper.QueryInventory(helper.QueryStoreAgain);
		}

		/// <summary>
		/// Asks the App Store again about the products of the last query.
		/// </summary>
		internal void QueryInventoryAgain()
		{
			QueryInventory(this.orderedProductCategories, this.externalProductContentVersionDictionary);
		}

		/// <summary>
		/// Asks the App Store which of the products it sells, for the holder's categories; the answer comes
		/// through ReceivedResponse or RequestFailed.
		/// </summary>
		internal void VerifyStoreKitProductsAvailableForSale(List<string> productIdentifiers)
		{
			this.orderedProductCategories = productCategoriesHolder.ProductCategories;

			productsRequest = new SKProductsRequest(new NSSet(productIdentifiers.ToArray()));
			productsRequest.Delegate = this;
			productsRequest.Start();
		}

		/// <summary>
		/// The product the App Store sells, from its last answer; null when it does not sell it.
		/// </summary>
		internal InAppProduct GetAvailableProduct(string productIdentifier)
		{
			return availableProductCategories == null ? null : availableProductCategories.SelectMany(category => category).FirstOrDefault(product => product.ProductIdentifier == productIdentifier);
		}

		internal bool IsProductAvailableFromStore(string productIdentifier)
		{
			return GetAvailableProduct(productIdentifier) != null;
		}

		/// <summary>
		/// The categories asked about, each with the products the App Store sells of it; those it sells none of
		/// are left out.
		/// </summary>
		List<InAppProductCategory> makeAvailableProductCategories(SKProduct[] storeProducts)
		{
			return this.orderedProductCategories
				.Select(category => InAppProductCategory.Create(category, storeProducts.Where(storeProduct => category.ProductIdentifiers.Contains(storeProduct.ProductIdentifier)).Select(storeProduct => new InAppProduct(storeProduct, category.UsesSharedDatabase, null))))
				.Where(category => category.Products.Count > 0)
				.ToList();
		}

		#endregion

		#region Content

		/// <summary>
		/// Whether content was downloaded and not kept yet.
		/// </summary>
		internal bool AreDownloadsAvailable
		{
			get { return InAppPurchaseFileUtilities.Instance.AreIntermediateDownloadsAvailable; }
		}

		/// <summary>
		/// Asks the content service which version of the file it has: Error (with the reason as the version)
		/// when it cannot be asked.
		/// </summary>
		internal InAppPurchaseContentResponse TryFetchContentAvailableForPurchase(string fileName)
		{
			try
			{
				string contentVersion = FeatureDownloadManager.GetContentVersion(fileName);
				return new InAppPurchaseContentResponse(contentVersion == null ? InAppPurchaseContentResponseStatus.NotAvailable : InAppPurchaseContentResponseStatus.Available, contentVersion);
			}
			catch (Exception ex) when (ex is HttpRequestException || ex is InvalidOperationException || ex is FormatException || ex is IOException)
			{
				return new InAppPurchaseContentResponse(InAppPurchaseContentResponseStatus.Error, ex.Message);
			}
		}

		/// <summary>
		/// Downloads the product's content from the vendor's content service, for a purchase whose receipt the app
		/// generated; the download reports to the handler.
		/// </summary>
		internal void StartDownloadingContentUsingGeneratedReceiptData(string productIdentifier, NSObject generatedReceipt, string contentVersion)
		{
			statusLog.AddToLog("Downloading the content of " + productIdentifier + " (version " + (contentVersion ?? "latest") + ") with the generated receipt " + generatedReceipt);
			var download = new AddOnDownload(statusLog, new List<string> { productIdentifier }, downloadUpdatesHandler);
			lock (addOnDownloads)
			{
				addOnDownloads[productIdentifier] = download;
			}
			download.StartDownload(productIdentifier);
		}

		/// <summary>
		/// Stops the product's downloads: from the content service, and from the App Store.
		/// </summary>
		internal void StopDownload(string productIdentifier)
		{
			AddOnDownload download;
			lock (addOnDownloads)
			{
				if (addOnDownloads.TryGetValue(productIdentifier, out download))
					addOnDownloads.Remove(productIdentifier);
			}
			if (download != null)
				download.StopDownload();

			var storeDownload = CurrentTransactions.SelectMany(t => t.Downloads).FirstOrDefault(dl => dl.ContentIdentifier == productIdentifier);
			if (storeDownload != null)
				pauseDownload(storeDownload);
		}

		/// <summary>
		/// Keeps the product's downloaded content as that version (in the persisted content directory).
		/// </summary>
		internal void MoveContentForProductIdentifierToPersistedContentDirectory(string productIdentifier, string contentVersion)
		{
			statusLog.AddToLog("Keeping version " + contentVersion + " of the content of " + productIdentifier);
			InAppPurchaseFileUtilities.Instance.MoveToPersistedContentDirectory(productIdentifier, contentVersion);
		}

		/// <summary>
		/// Keeps content of the product downloaded before its version was known, as the version the content
		/// service has.
		/// </summary>
		internal void MoveContentForProductIdentifierToPersistedContentDirectoryIfDownloadedTooEarly(string productIdentifier)
		{
			if (!Directory.Exists(InAppPurchaseFileUtilities.Instance.IntermediateContentPath(productIdentifier)))
				return;

			var response = TryFetchContentAvailableForPurchase(SharedDatabaseDownloadHelper.ContentFileName(productIdentifier));
			if (response.ResponseStatus == InAppPurchaseContentResponseStatus.Available)
				MoveContentForProductIdentifierToPersistedContentDirectory(productIdentifier, response.ContentVersion);
		}

		/// <summary>
		/// Keeps the content of every product downloaded and not kept yet.
		/// </summary>
		internal void TransferIntermediateInAppContent()
		{
			string intermediateDownloadDirectory = InAppPurchaseFileUtilities.Instance.IntermediateDownloadDirectory;
			if (!Directory.Exists(intermediateDownloadDirectory))
				return;

			foreach (string productDirectory in Directory.GetDirectories(intermediateDownloadDirectory))
				MoveContentForProductIdentifierToPersistedContentDirectoryIfDownloadedTooEarly(Path.GetFileName(productDirectory));
		}

		/// <summary>
		/// What is at the content path of an App Store download.
		/// </summary>
		static InAppDownloadContentPathType CreateInAppDownloadContentPath(string contentPath)
		{
			if (Directory.Exists(contentPath))
				return InAppDownloadContentPathType.Directory;
			return File.Exists(contentPath) ? InAppDownloadContentPathType.File : InAppDownloadContentPathType.None;
		}

		#endregion
	}

	/// <summary>
	/// Whether the content service has a content file.
	/// </summary>
	internal enum InAppPurchaseContentResponseStatus
	{
		Available,
		NotAvailable,
		Error
	}

	/// <summary>
	/// The content service's answer: whether it has the file and its version (the reason, on Error).
	/// </summary>
	internal class InAppPurchaseContentResponse
	{
		internal InAppPurchaseContentResponse(InAppPurchaseContentResponseStatus responseStatus, string contentVersion)
		{
			ResponseStatus = responseStatus;
			ContentVersion = contentVersion;
		}

		internal InAppPurchaseContentResponseStatus ResponseStatus { get; private set; }

		internal string ContentVersion { get; private set; }
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Shared.Utilities.Beta;
using WelmeBex.Utilities;
using WelmeBex.Vehicles.Database;

namespace WelmeBex.Shared.InAppPurchasing
{
    /// <summary>
    /// The helper's view models of the catalogue's products, its link to the manager's events, and what the store's
    /// screens ask of it.
    /// </summary>
    internal partial class InAppPurchaseHelper : IHoldProductCategories, IIAPManager
    {
        #region Fields

        private Dictionary<string, InAppProductViewModel> productViewModelsKeyedOnProductIdentifier = new Dictionary<string, InAppProductViewModel>();

        private List<InAppProductMetadata> metaDataForRequestedSKProducts = new List<InAppProductMetadata>();

        /// <summary>
        /// For each product, whether its last download attempt began with a generated receipt.
        /// </summary>
        private Dictionary<string, bool> memo_productContentDownloadAttemptWasBegunViaDownloadUsingGeneratedReceipt = new Dictionary<string, bool>();

        private bool isQueryInventoryInProgress;

        #endregion

        #region IHoldProductCategories, IIAPManager

        List<InAppProductIdentifierCategory> IHoldProductCategories.ProductCategories
        {
            get { return productCategories; }
            set { ProductCategories = value; }
        }

        /// <summary>
        /// The App Store's.
        /// </summary>
        public InAppPurchaseVendor IAPVendor
        {
            get { return InAppPurchaseVendor.Apple; }
        }

        /// <summary>
        /// Whether the App Store was asked about the products and has not answered yet.
        /// </summary>
        public bool IsQueryInventoryInProgress
        {
            get { return isQueryInventoryInProgress; }
        }

        #endregion

        #region Store

        /// <summary>
        /// Asks the App Store again about the products of the catalogue (after the first query).
        /// </summary>
        internal void QueryStoreAgain()
        {
            isQueryInventoryInProgress = true;
            manager.QueryInventoryAgain();
        }

        /// <summary>
        /// The version of the product's content that the content service has; null when unknown.
        /// </summary>
        internal string GetContentVersionToDownload(string productIdentifier)
        {
            string contentVersion = null;
            if (SharedDatabaseProductsDownloadContentVersionDictionary != null)
            {
                lock (SharedDatabaseProductsDownloadContentVersionDictionary)
                {
                    SharedDatabaseProductsDownloadContentVersionDictionary.TryGetValue(productIdentifier, out contentVersion);
                }
            }
            return contentVersion;
        }

        /// <summary>
        /// The product's download under way; null when there is none.
        /// </summary>
        public IDownloadInfo GetInfoForIdentifier(string productIdentifier)
        {
            InAppProductViewModel productViewModel;
            return productViewModelsKeyedOnProductIdentifier.TryGetValue(productIdentifier, out productViewModel) ? productViewModel.DownloadProgress : null;
        }

        /// <summary>
        /// Starts again the downloads that their circuit breakers stopped.
        /// </summary>
        internal void RetryDownloadsStoppedByCircuitBreakers()
        {
            foreach (var productViewModel in productViewModelsKeyedOnProductIdentifier.Values.Where(productViewModel =>
                productViewModel.DownloadStatus.SubStatus == DownloadSubStatus.DownloadRegularlyAttemptCircuitBreakerTripped ||
                productViewModel.DownloadStatus.SubStatus == DownloadSubStatus.DownloadRetryCircuitBreakerTripped).ToList())
            {
                productViewModel.DownloadStatus.SubStatus = DownloadSubStatus.None;
                StartDownload(productViewModel.ProductIdentifier);
            }
        }

        internal static void ThrowInAppPurchaseException(string message)
        {
            throw new InAppPurchaseException(message);
        }

        /// <summary>
        /// The App Store's download error, written to the log, as an exception.
        /// </summary>
        internal static InAppPurchaseDownloadException CreateInAppDownloadExceptionFromSource(IStatusLog statusLog, NSError error)
        {
            statusLog.Error("Download failed: " + error.LocalizedDescription);
            return new InAppPurchaseDownloadException(error.LocalizedDescription, error.LocalizedRecoverySuggestion, downloadFailed: true);
        }

        #endregion

        #region View models

        /// <summary>
        /// A view model for each product of the categories (keyed by the product's identifier), in a view model of
        /// its category, with the catalogue's metadata of the product pointing at it.
        /// </summary>
        private void makeProductCategoryViewModels(List<InAppProductIdentifierCategory> categories, List<InAppProductCategoryViewModel> categoryViewModels, Dictionary<string, InAppProductViewModel> productViewModels)
        {
            isQueryInventoryInProgress = true;
            foreach (var category in categories)
            {
                var categoryViewModel = new InAppProductCategoryViewModel { Name = category.Name, Description = category.Description, Restrictions = category.Restrictions, UsesSharedDatabase = category.UsesSharedDatabase };
                foreach (var productIdentifier in category)
                {
                    var productViewModel = new InAppProductViewModel(new InAppProduct(productIdentifier)) { UsesSharedDatabase = category.UsesSharedDatabase };
                    categoryViewModel.Add(productViewModel);
                    productViewModels[productIdentifier] = productViewModel;

                    var metadata = InAppProductMetadata.Find(productIdentifier) ?? new InAppProductMetadata(productIdentifier, 0, new string[0]) { CategoryType = category.CategoryType };
                    metadata.ProductViewModel = productViewModel;
                    metaDataForRequestedSKProducts.Add(metadata);
                }
                categoryViewModels.Add(categoryViewModel);
            }
        }

        /// <summary>
        /// The view models take the App Store's products from its answer (the inventory's where it sells none).
        /// </summary>
        private void updateProductViewModels(List<InAppProductCategory> inventory)
        {
            isQueryInventoryInProgress = false;
            foreach (var product in inventory.SelectMany(category => category))
            {
                InAppProductViewModel productViewModel;
                if (productViewModelsKeyedOnProductIdentifier.TryGetValue(product.ProductIdentifier, out productViewModel))
                    productViewModel.SetProduct(manager.GetAvailableProduct(product.ProductIdentifier) ?? product);
            }
        }

        /// <summary>
        /// For a beta tester, the vehicle products of the device-management makes (premium and viewing, per vehicle
        /// of each make's database) get view models, in a category of their own, made on a thread of its own.
        /// </summary>
        private void setupQueryInventoryThreadForVehicleProducts()
        {
            if (!BetaTester.Enabled)
                return;

            WelmeBex.Shared.Utilities.ThreadHelpers.ExceptionHandlingSafeThreadStart(delegate (object state)
            {
                var vehiclesViewModel = new InAppProductCategoryViewModel { Name = InAppProductIdentifierCategory.VehiclePurchasesProductParentName };
                foreach (var deviceManagementPremiumIdentifier in new BetaTester().DeviceManagementPremiumProducts)
                {
                    var database = new DatabaseFactory().GetInstance<VehicleMakeDatabase>(deviceManagementPremiumIdentifier.Replace(".device.management.premium", null), make => false);
                    foreach (var vehicle in database.GetVehiclesByVehicleMake())
                    {
                        var vehiclePrefix = string.Format("{0}.{1}.{2}.{3}", BundleIdentifier, InAppProductIdentifierCategory.VehiclePurchasesProductParentName, vehicle.Manufacturer.Replace(' ', '_'), vehicle.ModelYear);
                        foreach (var productIdentifier in new[] { vehiclePrefix + ".premium", vehiclePrefix + ".viewing" })
                            vehiclesViewModel.Add(new InAppProductViewModel(new InAppProduct(productIdentifier)));
                    }
                }
                NSThreadHelper.PerformUIThreadNow(() =>
                {
                    vehiclesViewModel.ProductViewModels.ForEach(productViewModel => productViewModelsKeyedOnProductIdentifier[productViewModel.ProductIdentifier] = productViewModel);
                    lock (productCategoryViewModelsSyncLock)
                    {
                        productCategoryViewModels = productCategoryViewModels.Concat(new[] { vehiclesViewModel }).ToList();
                    }
                });
            }, null, statusLog);
        }

        /// <summary>
        /// The content service could not tell the version of the product's content: it has none to download.
        /// </summary>
        private void InvalidateSharedDatabaseProductContentResults(string productIdentifier)
        {
            lock (SharedDatabaseProductsDownloadContentVersionDictionary)
            {
                SharedDatabaseProductsDownloadContentVersionDictionary.Remove(productIdentifier);
            }
        }

        private InAppProductViewModel getProductViewModelForProductIdentifier(string productIdentifier)
        {
            return productViewModelsKeyedOnProductIdentifier[productIdentifier];
        }

        /// <summary>
        /// Tells the user that the purchased product's content could not be downloaded.
        /// </summary>
        private void ShowPurchasedProductAlert(InAppProductViewModel productViewModel)
        {
            IOSUtilities.DisplayMessageBox(productViewModel.Title, NSLocalizedString("InAppPurchases.PurchasedProductDownloadFailed.Message", "The content of this purchase could not be downloaded. Open the store again to retry the download."), true);
        }

        private static string NSLocalizedString(string key, string text)
        {
            return BaseDialogViewController.GetTranslation(key, text);
        }

        #endregion

        #region Manager events

        private void subscribeToManagerEvents()
        {
            manager.QueryInventoryResponseReceived += HandleQueryInventoryResponseReceived;
            manager.QueryInventoryFailed += HandleQueryInventoryFailed;
            manager.QueryInventoryFailed += (sender, e) => isQueryInventoryInProgress = false;
            manager.RestoreCompletedSuccessfully += HandleRestoreCompletedSuccessfully;
            manager.RestoreFailed += HandleRestoreFailedOrUserCanceled;
            manager.RestoreUserCancelled += HandleUserCanceled;
            manager.PurchaseFailedOrUserCanceled += HandlePurchaseFailedOrUserCanceled;
            manager.PurchaseDeferred += HandlePurchaseDeferred;
            manager.ProductPurchasedOrRestored += HandleProductPurchasedOrRestored;
            manager.ProductContentDownloadRequiresRestoreOfAllProducts += HandleProductContentDownloadRequiresRestoreOfAllProducts;
            manager.ProductContentDownloadUpdated += HandleProductContentDownloadUpdated;
            manager.UnableToDownloadContent += HandleUnableToDownloadContent;
            manager.UnableToSaveDownloadedContent += HandleUnableToSaveDownloadedContent;
            manager.RemovedPaymentTransactions += HandleRemovedPaymentTransactions;
            InAppPurchaseManager.WaitingOnContentDownload += HandleWaitingOnContentDownload;
            InAppPurchaseManager.RestorePreviousPurchasesCalledOnCellular += HandlePreviousPurchasesCalledOnCellular;
        }

        #endregion
    }

    /// <summary>
    /// The stores that sell in-app products.
    /// </summary>
    public enum InAppPurchaseVendor
    {
        Apple,
        Google
    }

    /// <summary>
    /// The app's in-app purchases, as the store's screens see them.
    /// </summary>
    internal interface IIAPManager
    {
        /// <summary>
        /// The store that sells the products.
        /// </summary>
        InAppPurchaseVendor IAPVendor { get; }

        /// <summary>
        /// Whether the store was asked about the products and has not answered yet.
        /// </summary>
        bool IsQueryInventoryInProgress { get; }

        /// <summary>
        /// The store could not be asked about the products (the sender is the manager).
        /// </summary>
        event EventHandler<InAppPurchaseErrorEventArgs> QueryInventoryFailed;
    }
}

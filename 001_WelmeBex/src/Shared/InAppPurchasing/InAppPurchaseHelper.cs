/*
 * Runs the app's in-app purchase flow on iOS by wrapping an InAppPurchaseManager, turning
 * configured product identifier categories into category and product view models, and relaying the
 * manager's purchase, restore and download callbacks to those view models and to events raised for
 * UI listeners. The expected order is to assign ProductCategories and call QueryInventory, and
 * only then to start, pause or stop downloads by product identifier. QueryInventory gathers
 * identifiers, adding per-vehicle ones on a worker thread, has the store verify them and builds
 * the view models on the UI thread. Shared database products get their content versions fetched on
 * thread-pool items into a dictionary keyed by product identifier, which the download paths later
 * index. A download goes to a server downloader, to the store through a generated receipt saved in
 * NSUserDefaults, or to the product view model's own store download, and most failures mark the
 * view model failed and schedule a purchased-product alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Utilities;
using WelmeBex.Utilities.InAppPurchasing;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Vehicles.Database;
using StoreKit;
using System.IO;
using Foundation;
using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.Reflection;

namespace WelmeBex.Shared.InAppPurchasing
{
    internal partial class InAppPurchaseHelper : IHandleDownloadUpdates, IEnhancedDiagnosticLicenseVerifier, IDownloadManager
    {
        /// <summary>
        /// Computed once, when the type is initialized, from the application's bundle identifier.
        /// It is handed to the manager and forms the leading part of the per-vehicle product
        /// identifiers built in queryInventoryCore.
        /// </summary>
        internal static readonly string BundleIdentifier = new BundleIdentification(Utilities.MobileApplicationHelper.BundleIdentifier).Identifier;

        /// <summary>
        /// Set only by the constructor and used for the debug, info and error messages written
        /// throughout the class.
        /// </summary>
        protected IStatusLog statusLog;

        /// <summary>
        /// Input for building view models. It is written through ProductCategories and read by
        /// queryInventoryCore and makeProductCategoryViewModels, which sets it back to null once
        /// the view models exist. QueryInventory throws if it has to run a query before this is
        /// assigned.
        /// </summary>
        private List<InAppProductIdentifierCategory> productCategories;

        /// <summary>
        /// Taken only around publishing the finished list in makeProductCategoryViewModels, so the
        /// field changes from null to a fully built list in a single assignment.
        /// </summary>
        private object productCategoryViewModelsSyncLock = new object();
        /// <summary>
        /// Null means no inventory query has produced view models yet, and QueryInventory uses that
        /// to decide whether to start one. After a failed query it holds an empty list, so later
        /// QueryInventory calls take the already-set branch and the download callbacks iterate
        /// nothing. The ForEach calls over it throw NullReferenceException if it is still null.
        /// </summary>
        private List<InAppProductCategoryViewModel> productCategoryViewModels;

        /// <summary>
        /// Created in the constructor, which passes this instance as both of its last two
        /// arguments. Store purchases, restores and most download control in this class go through
        /// it.
        /// </summary>
        protected InAppPurchaseManager manager;

        /// <summary>
        /// Content version per shared database product identifier. It is null until
        /// queryInventoryCore replaces it with an empty dictionary, and it is filled by the
        /// thread-pool items in queryContentForSharedDatabaseProducts under a lock on the
        /// dictionary itself. The download paths index it directly, so a product's version must
        /// already be recorded or the indexer throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, string> SharedDatabaseProductsDownloadContentVersionDictionary = null;

        protected InAppPurchaseReceiptHelper ReceiptHelper = new InAppPurchaseReceiptHelper();

        /// <summary>
        /// Write-only. It must be assigned before QueryInventory, which throws
        /// InAppPurchaseException when it finds the backing field null.
        /// </summary>
        internal List<InAppProductIdentifierCategory> ProductCategories
        {
            set
            {
                this.productCategories = value;
            }
        }

        /// <summary>
        /// True only when the purchase variant stored in application preferences is exactly the
        /// referral-codes type compared here. Any other type, including a subclass of it, gives
        /// false.
        /// </summary>
        internal bool ShouldHidePrice
        {
            get
            {
                return StaticApplicationPreferences.Default.PurchaseVariant == typeof(WelmeBex_OBD_II_App_Store_Referral_Codes.WelmeBex_OBD_II_App_Store_Referral_Codes);
            }
        }

        /// <summary>
        /// Logs the product identifier and hands the same progress object to each category view
        /// model. The view models must already have been built.
        /// </summary>
        public void OnDownloadStarted(IDownloadInfo downloadProgress)
        {
            statusLog.Debug("Download started for product identifier: " + downloadProgress.ProductIdentifier);

            this.productCategoryViewModels.ForEach(productCategoryViewModel => productCategoryViewModel.OnDownloadStarted(downloadProgress));
        }

        /// <summary>
        /// Filters progress reports so that only the download a product view model is tracking gets
        /// forwarded to the category view models.
        /// </summary>
        public void OnDownloadUpdated(IDownloadInfo downloadProgress)
        {
            statusLog.Debug("Download updated for product identifier: " + downloadProgress.ProductIdentifier);

            if (downloadProgress.State == DownloadState.Completed)
            {
                // Only AddOnDownload reports trigger the early-download move. Other completed
                // download types go straight to the matching and forwarding below.
                var sharedDatabaseDownloadProgress = downloadProgress as AddOnDownload;
                if (null != sharedDatabaseDownloadProgress)
                    manager.MoveContentForProductIdentifierToPersistedContentDirectoryIfDownloadedTooEarly(sharedDatabaseDownloadProgress.ProductIdentifier);
            }

            // Finds the first product view model, across all categories, that has a background
            // download for this product identifier. For example, if two categories both list
            // product P and only the second has a background download, that second view model is
            // the match.
            var correspondingProductViewModel = productCategoryViewModels.SelectMany(productCategoryViewModel => productCategoryViewModel.ProductViewModels).Where(productViewModel => productViewModel.BackgroundDownloadProgress != null).FirstOrDefault(productViewModel => productViewModel.BackgroundDownloadProgress.ProductIdentifier == downloadProgress.ProductIdentifier);
            // A match whose tracked progress is a different object means this report comes from
            // another download of the same product. That report is marked Failed and is not
            // forwarded, so view models only see progress from the instance they hold. With no
            // match, or with the same reference, the report is forwarded.
            if(correspondingProductViewModel != null &&  correspondingProductViewModel.BackgroundDownloadProgress != downloadProgress)
            {
                downloadProgress.State = DownloadState.Failed;
                return;
            }

            this.productCategoryViewModels.ForEach(productCategoryViewModel => productCategoryViewModel.OnDownloadUpdated(downloadProgress)); 
        }

        /// <summary>
        /// View models are told of the cancellation before the manager stops the download, so their
        /// state changes first.
        /// </summary>
        public void StopDownload(string productIdentifier)
        {
            this.productCategoryViewModels.ForEach(productCategoryViewModel => productCategoryViewModel.OnDownloadCancelled(productIdentifier));

            manager.StopDownload(productIdentifier);
        }

        /// <summary>
        /// Works through the list one product at a time on the calling thread. It stops each
        /// download, then blocks until that view model's DownloadProgress becomes null or the wait
        /// helper gives up with the timeout argument 6, and only then moves to the next product.
        /// </summary>
        internal void StopAllDownloads(List<InAppProductViewModel> productViewModels)
        {
            productViewModels.ForEach(
              productViewModel =>
              {
                  StopDownload(productViewModel.ProductIdentifier);
                  Utilities.ThreadHelpers.WaitUntilTrueOrTimeout(() =>
                  {
                      return productViewModel.DownloadProgress == null;
                  }, 6);
              });
        }

        /// <summary>
        /// Asks the manager to start the download. When the manager reports false, the view model
        /// is marked failed and, except for free map products, ShowPurchasedProductAlert is
        /// scheduled with a delay argument of 5.
        /// </summary>
        private void startDownloadOfSharedDatabaseAddOn(InAppProductViewModel productViewModel)
        {
            var downloadAccomplished = manager.StartDownload(productViewModel.ProductIdentifier);
            if(!downloadAccomplished)
            {
                productViewModel.OnAnyDownloadFailed();
                if (!productViewModel.IsFreeMapProduct)
                    Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(productViewModel));
            }
        }

        /// <summary>
        /// Splits the list into the first item that is shared and not purchased, and every item
        /// that is either not shared or purchased. For example, [A shared and unpurchased, B shared
        /// and purchased, C not shared] yields A and [B, C]. First throws InvalidOperationException
        /// when no shared unpurchased item exists, and any further shared unpurchased items land in
        /// neither output.
        /// </summary>
        private void getSharedDatabaseAndPurchasedDownloads(List<InAppPurchaseHelper.SharedDatabaseProductForDownload> downloadList, out InAppPurchaseHelper.SharedDatabaseProductForDownload sharedDatabaseDownload, out List<InAppPurchaseHelper.SharedDatabaseProductForDownload> purchasedDownloads)
        {
            sharedDatabaseDownload = downloadList.First((it) => it.IsSharedProduct && !it.WasPurchased);

            purchasedDownloads = new List<SharedDatabaseProductForDownload>(
                downloadList.Where((it) => !it.IsSharedProduct || it.WasPurchased));
        }

        /// <summary>
        /// Runs the download through the supplied downloader, asking for the view model's
        /// ContentVersionToDownload. Each progress callback is read by checking its flags in a
        /// fixed order: started, then complete, then failed, and otherwise a percentage update.
        /// Both the started and complete branches read this product's entry in
        /// SharedDatabaseProductsDownloadContentVersionDictionary, so the version must be recorded
        /// before the download begins.
        /// </summary>
        private void startDownloadOfAddOnFromOurServer(string productIdentifier, InAppProductViewModel productViewModel, IAddOnDownloader addOnDownloader)
        {
            addOnDownloader.DownloadAddOn(productIdentifier, delegate(ProgressHandle progressHandle)
            {
                if (progressHandle.DownloadStarted)
                {
                    productViewModel.OnDownloadStarted(progressHandle.DownloadPath, SharedDatabaseProductsDownloadContentVersionDictionary[productIdentifier]);
                }
                else if (progressHandle.DownloadComplete)
                {
                    // Only an IOException from moving the content becomes an
                    // UnableToSaveDownloadedContent failure on the view model. Any other exception
                    // leaves the callback.
                    try
                    {
                        manager.MoveContentForProductIdentifierToPersistedContentDirectory(productIdentifier, SharedDatabaseProductsDownloadContentVersionDictionary[productIdentifier]);
                        productViewModel.OnCompleteTransactionDownloadOrUnzipAttemptFinished();
                    }
                    catch(IOException persistenceError)
                    {
                        productViewModel.ProductContentDownloadFailed(new InAppProductHelperException(persistenceError, InAppPurchaseProductHelperErrorCode.UnableToSaveDownloadedContent));
                    }
                }
                else if (progressHandle.DownloadFailed)
                {
                    productViewModel.OnAnyDownloadFailed();
                    Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(productViewModel));
                }
                else
                {
                    productViewModel.OnDownloadUpdated(progressHandle.PercentDownloadComplete);
                }
            }, productViewModel.ContentVersionToDownload);
        }

        /// <summary>
        /// The analytics event is sent right after the purchase request is handed to the manager,
        /// so it records that a purchase was requested, not that it succeeded.
        /// </summary>
        internal void PurchaseProduct(string productIdentifier)
        {
            purchaseProductFromStore(productIdentifier);

            AnalyticsHelper.TrackEvent(AnalyticsHelper.Identifiers.Group.InAppPurchase.Name, AnalyticsHelper.Identifiers.Group.InAppPurchase.Event.InAppPurchaseMade, productIdentifier);
        }

        /// <summary>
        /// Returns year -1 and make null unless the identifier has at least four dot-separated
        /// segments.
        /// </summary>
        private void getYearAndMakeFromProductIdentifier(string productIdentifier, out int year, out string make)
        {
            year = -1;
            make = null;

            // Identifiers are dot separated and read from the end. The last segment is the year
            // and the one before it is the make. For "a.b.Lanromex.2015" that gives year 2015 and make
            // "Lanromex".
            var productIdentifierAsArray = productIdentifier.Split('.');

            // A length greater than 3 already implies a length greater than 2, so both values need
            // four or more segments. For example, "x.y.2015" has three segments and leaves year -1
            // and make null.
            var productIdentifierContainsYear = productIdentifierAsArray.Length > 3;
            var productIdentifierContainsMake = productIdentifierAsArray.Length > 2 && productIdentifierContainsYear;

            // TryParse writes 0 to year when the last segment is not an integer. So
            // "a.b.c.premium" gives year 0, not -1, while make is still set to "c".
            if(productIdentifierContainsYear)
                int.TryParse(productIdentifierAsArray[productIdentifierAsArray.Length - 1], out year);

            if (productIdentifierContainsMake)
                make = productIdentifierAsArray[productIdentifierAsArray.Length - 2];
        }

        internal event EventHandler<InAppPurchaseProductIdentifierEventArgs> ProductPurchasedOrRestored;

        /// <summary>
        /// Each On method in this class builds the same two-element array, sender first and event
        /// args second, and passes it to EventHandlerHelpers together with the event delegate. The
        /// delegate is null when nothing is subscribed.
        /// </summary>
        internal void OnProductPurchasedOrRestored(InAppPurchaseProductIdentifierEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(ProductPurchasedOrRestored, backgroundThreadArgs);
        }

        internal event EventHandler<InAppPurchaseFailedOrUserCanceledEventArgs> PurchaseFailedOrUserCanceled;

        internal void OnPurchaseFailedOrUserCanceled(InAppPurchaseFailedOrUserCanceledEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(PurchaseFailedOrUserCanceled, backgroundThreadArgs);
        }

        internal event EventHandler<InAppPurchaseDownloadEventArgs> ProductContentDownloadStarted;

        internal void OnProductContentDownloadStarted(InAppPurchaseDownloadEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(ProductContentDownloadStarted, backgroundThreadArgs);
        }

        internal event EventHandler<InAppPurchaseDownloadEventArgs> ProductContentDownloadUpdated;

        internal void OnProductContentDownloadUpdated(InAppPurchaseDownloadEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(ProductContentDownloadUpdated, backgroundThreadArgs);
        }

        internal event EventHandler AddOnRestoreStarted;

        internal void OnAddOnRestoreStarted(EventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(AddOnRestoreStarted, backgroundThreadArgs);
        }

        /// <summary>
        /// Pass-through to the manager. DisplayDisconnectToDownloadAddOnDialog reads it through the
        /// app-wide instance to choose its message.
        /// </summary>
        public bool AreIntermediateDownloadsAvailable { get { return manager.AreDownloadsAvailable; } }

        public bool CanMakePayments { get { return manager.CanMakePayments; } }

        /// <summary>
        /// Both directories are passed straight to the manager, and this class keeps no copy of
        /// them.
        /// </summary>
        public InAppPurchaseHelper(IStatusLog statusLog, string intermediateDownloadDirectory, string persistedContentDirectory)
        {
            this.statusLog = statusLog;

            manager = new InAppPurchaseManager(InAppPurchaseHelper.BundleIdentifier, statusLog, intermediateDownloadDirectory, persistedContentDirectory, this, this);
            subscribeToManagerEvents();
        }

        /// <summary>
        /// After the manager transfers its intermediate content, each product with a recorded
        /// content version gets another chance to have early-downloaded content moved to the
        /// persisted directory. The keys are copied to a list first. When no query has run yet the
        /// dictionary is null and that step is skipped.
        /// </summary>
        public void  TransferIntermediateInAppContent()
        {
            manager.TransferIntermediateInAppContent();

            if (SharedDatabaseProductsDownloadContentVersionDictionary != null)
                SharedDatabaseProductsDownloadContentVersionDictionary.Keys.ToList().ForEach(
                      productIdentifier => manager.MoveContentForProductIdentifierToPersistedContentDirectoryIfDownloadedTooEarly(productIdentifier));
        }

        /// <summary>
        /// Starts a query only while no view models exist; otherwise it logs and runs the optional
        /// callback instead. In the query branch the review request comes before the categories
        /// check, so it still happens when the method then throws InAppPurchaseException.
        /// </summary>
        internal void QueryInventory(Action queryNotInitiatedAction = null)
        {
            if (productCategoryViewModels == null)
            {
                statusLog.Debug("Querying inventory.");

                ActionHelper.RequestReview();

                if (productCategories == null)
                {
                    throw new InAppPurchaseException("Product categories is not set, but required when making inventory query.");
                }

                queryInventoryCore();
            }
            else
            {
                statusLog.Debug("Attempt to query inventory when a query is in progress or products are already set.");

                if(queryNotInitiatedAction != null)
                    queryNotInitiatedAction();
            }
        }

        /// <summary>
        /// Collects every identifier from the categories, then starts a worker thread that extends
        /// the list with beta premium products and device management premium products. For every
        /// vehicle of each such make, the thread also adds a premium identifier and a viewing
        /// identifier. The list is then sent to the manager for store verification, the version
        /// dictionary is replaced with an empty one, and the view models are built on the UI
        /// thread.
        /// </summary>
        private void queryInventoryCore()
        {
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Identifiers.Group.InAppPurchase.Name, AnalyticsHelper.Identifiers.Group.InAppPurchase.Event.InAppQueryInventory);

            // Used only for the beta filter below; the worker thread creates its own instance.
            Utilities.Beta.BetaTester betaTester = new Utilities.Beta.BetaTester();
            
            var productIdentifiersForPurchase = productCategories.Select(category => category.ProductIdentifiers).SelectMany(productIdentifier => productIdentifier).ToList();

            Utilities.ThreadHelpers.ExceptionHandlingSafeThreadStart(delegate(object sender)
            {
                Utilities.Beta.BetaTester beta = new Utilities.Beta.BetaTester();

                // Concat and ToList assign a new list to the captured variable, and the Add calls
                // below then extend that new list.
                productIdentifiersForPurchase = productIdentifiersForPurchase.Concat(beta.PremiumProducts).ToList();

                foreach (var deviceManagementPremiumIdentifier in beta.DeviceManagementPremiumProducts)
                {
                    productIdentifiersForPurchase.Add(deviceManagementPremiumIdentifier);

                    // The result is passed to the database factory as the make prefix. For
                    // example, "p.q.device.management.premium" becomes "p.q". Replace removes
                    // every occurrence of the text, not just a trailing one.
                    var manufacturerPrefix = deviceManagementPremiumIdentifier.Replace(".device.management.premium", null);

                    // The predicate receives the opened database and returns true when its stored
                    // version is blank or differs from
                    // InAppProductMetadata.VehicleDatabaseVersion. A non-blank version that
                    // Version cannot parse makes the Version constructor throw inside the
                    // predicate.
                    var vehicleMakeDatabase = new DatabaseFactory().GetInstance<VehicleMakeDatabase>(manufacturerPrefix,
                    (database) =>
                    {
                        var version = database.GetVersion();

                        return string.IsNullOrWhiteSpace(version) || !new Version(version).Equals(InAppProductMetadata.VehicleDatabaseVersion);
                    });

                    foreach (var vehicle in vehicleMakeDatabase.GetVehiclesByVehicleMake())
                    {
                        // Spaces in the manufacturer become underscores. For example, manufacturer
                        // "Alpha Beta" with model year 2015 gives B.P.Alpha_Beta.2015, where B is
                        // the bundle identifier and P the vehicle purchases parent name, and
                        // ".premium" and ".viewing" are appended to it below.
                        var vehiclePrefix = string.Format("{0}.{1}.{2}.{3}", BundleIdentifier, InAppProductIdentifierCategory.VehiclePurchasesProductParentName, vehicle.Manufacturer.Replace(' ', '_'), vehicle.ModelYear);

                        productIdentifiersForPurchase = productIdentifiersForPurchase.Concat(new List<string> { string.Format("{0}.premium", vehiclePrefix), string.Format("{0}.viewing", vehiclePrefix) }).ToList();
                    }
                }
            }, 1, statusLog);

            // Without beta testing the full list is verified. With beta testing enabled,
            // identifiers already verified for beta testing are left out.
            var productIdentifiersToVerifyWithStore = productIdentifiersForPurchase;
            if (Utilities.Beta.BetaTester.Enabled)
            {
                productIdentifiersToVerifyWithStore = productIdentifiersForPurchase.Except(betaTester.ProductsAlreadyVerifiedForBetaTesting()).ToList();
            }
            manager.VerifyStoreKitProductsAvailableForSale(productIdentifiersToVerifyWithStore);

            // Each query starts from an empty dictionary, so versions recorded by an earlier query
            // are dropped.
            SharedDatabaseProductsDownloadContentVersionDictionary = new Dictionary<string, string>();

            NSThreadHelper.PerformUIThreadNow(makeProductCategoryViewModels);         
        }

        /// <summary>
        /// Builds the view models at most once. The null check makes whichever of
        /// queryInventoryCore and HandleQueryInventoryResponseReceived calls second return
        /// immediately. Everything is built into a temporary list and published only when complete.
        /// After that, the vehicle product query thread is set up and shared database content
        /// versions are requested.
        /// </summary>
        private void makeProductCategoryViewModels()
        {
            if (productCategoryViewModels != null)
                return;

            var productCategoryViewModelsTemp = new List<InAppProductCategoryViewModel>();

            // The keyed dictionary and the metadata list are recreated here, so identifier lookups
            // reflect only this build.
            productViewModelsKeyedOnProductIdentifier = new Dictionary<string, InAppProductViewModel>();

            metaDataForRequestedSKProducts = new List<InAppProductMetadata>();

            makeProductCategoryViewModels(productCategories, productCategoryViewModelsTemp, productViewModelsKeyedOnProductIdentifier);

            // The categories are dropped once they have been turned into view models; from here
            // on, product state lives in the view models.
            productCategories = null;

            lock (productCategoryViewModelsSyncLock)
            {
                productCategoryViewModels = productCategoryViewModelsTemp;
            }

            setupQueryInventoryThreadForVehicleProducts();

            // This runs last because it reads productViewModelsKeyedOnProductIdentifier, which the
            // build step above fills.
            queryContentForSharedDatabaseProducts();
        }


        /// <summary>
        /// Selects the products whose FileName starts with
        /// Utilities.Constants.SharedDatabaseVersionFilenameSuffix. Each one's available content is
        /// fetched on its own thread-pool item, so the caller returns without waiting for the
        /// fetches.
        /// </summary>
        void queryContentForSharedDatabaseProducts()
        {
            // An IndexOf result of 0 means the suffix text sits at the very start. With suffix S,
            // "Sx" is selected while "xS" (index 1) is not.
            foreach (var viewModelKV in productViewModelsKeyedOnProductIdentifier.Where(productViewModelKVPair => productViewModelKVPair.Value.FileName.IndexOf(Utilities.Constants.SharedDatabaseVersionFilenameSuffix) == 0))
            {
                ThreadPool.QueueUserWorkItem((state) =>
                {
                    statusLog.Info("querying content for " + viewModelKV.Key);
                    var queryInventoryResponse = manager.TryFetchContentAvailableForPurchase(viewModelKV.Value.FileName);

                    // Any status other than Error counts as success. The version is recorded under
                    // the dictionary's lock before the view model is told its version is known, so
                    // a download it then starts can find the entry. Dictionary.Add throws
                    // ArgumentException if the identifier is already present.
                    if (queryInventoryResponse.ResponseStatus != InAppPurchaseContentResponseStatus.Error)
                    {
                        statusLog.Info(string.Format("{0} cotnetResponse: {1}", viewModelKV.Key, queryInventoryResponse.ResponseStatus));
                        lock (SharedDatabaseProductsDownloadContentVersionDictionary)
                        {
                            SharedDatabaseProductsDownloadContentVersionDictionary.Add(viewModelKV.Key, queryInventoryResponse.ContentVersion);
                        }
                        viewModelKV.Value.OnContentVersionKnown();
                    }
                    else
                    {
                        // On Error the response's ContentVersion is logged as it is, and the
                        // product's shared database results are invalidated instead of recorded.
                        statusLog.Info(queryInventoryResponse.ContentVersion);
                        statusLog.Info(string.Format("{0} contentResponse: Error", viewModelKV.Key));
                        InvalidateSharedDatabaseProductContentResults(viewModelKV.Key);
                    }
                });
            }
        }

        /// <summary>
        /// No new store download is requested while the view model's State is Active, so repeated
        /// calls during a running download do nothing.
        /// </summary>
        public void StartStoreDownload(string productIdentifier)
        {
            var productViewModel = getProductViewModelForProductIdentifier(productIdentifier);

            if(productViewModel.State != DownloadState.Active)
                manager.StartDownload(productIdentifier);
        }

        /// <summary>
        /// A product that hasn't been purchased is refused: the view model is marked failed and the
        /// purchased-product alert is scheduled, with no download attempt.
        /// </summary>
        public void StartDownload(string productIdentifier)
        {
            var productViewModel = getProductViewModelForProductIdentifier(productIdentifier);

                if (!productViewModel.HasBeenPurchased)
                {
                    statusLog.Error("Start donwload was called for a product that hasn't been purchased. This will not complete, abandon.");

                    productViewModel.OnAnyDownloadFailed();

                    Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(productViewModel));
                }
                else
                {
                    startDownloadFromStoreOrOurServerIfSharedDatabaseAddOn(productViewModel);
                }
        }

        /// <summary>
        /// Picks where a product's content comes from, checking cases in order. A purchased shared
        /// database product goes to the server downloader and returns. Free map data, an
        /// unpurchased shared database product, or an add-on allowed by the compile option goes to
        /// the store. Anything else with no content version to download fails with the delayed
        /// alert. Every path past these checks has shouldDownloadContentFromStore set to true, so
        /// the generated receipt lookup alone chooses between the receipt download and the view
        /// model's own store download.
        /// </summary>
        private void startDownloadFromStoreOrOurServerIfSharedDatabaseAddOn(InAppProductViewModel productViewModel)
        {
            var shouldDownloadContentFromStore = productViewModel.HasContentVersionToDownload;

            // An add-on here is any product whose identifier contains the advanced error codes
            // parent name.
            var isAddOn = productViewModel.ProductIdentifier.Contains(InAppProductIdentifierCategory.VehicleAdvancedErrorCodesProductParentName);
            var productIsFreeMapData = productViewModel.IsFreeMapProduct;
            var shouldDownloadSharedDatabaseFromStore = productViewModel.IsASharedDatabaseProduct && !productViewModel.HasBeenPurchased;
            var shouldDownloadAddOnFromStore = isAddOn && Utilities.Built.CompileOptions.DownloadFullyPurchasedAddOnsFromPurchaseProcess;
            // The memo entry is reset to false on every attempt and set to true only on the
            // generated-receipt path below.
            memo_productContentDownloadAttemptWasBegunViaDownloadUsingGeneratedReceipt[productViewModel.ProductIdentifier] = false;

            // A purchased shared database add-on comes from our server, as its version there.
            if (productViewModel.IsASharedDatabaseProduct && productViewModel.HasBeenPurchased)
            {
                startDownloadOfAddOnFromOurServer(productViewModel.ProductIdentifier, productViewModel, SharedDatabaseDownloadHelper.Instance);
                return;
            }

            if (productIsFreeMapData || shouldDownloadSharedDatabaseFromStore || shouldDownloadAddOnFromStore)
            {
                shouldDownloadContentFromStore = true;
            }
            else if (!productViewModel.HasContentVersionToDownload && !shouldDownloadContentFromStore)
            {
                productViewModel.OnAnyDownloadFailed();

                Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(productViewModel));

                return;
            }

            // Only an unpurchased shared database product passes its recorded content version;
            // every other store download passes null. The indexer throws KeyNotFoundException if
            // that version hasn't been recorded yet.
            var productContentVersionToDownload = shouldDownloadSharedDatabaseFromStore ?

                SharedDatabaseProductsDownloadContentVersionDictionary[productViewModel.ProductIdentifier] :

                null;

            // The key is derived from the product identifier. Whether a receipt is stored under it
            // in standard user defaults decides whether the download uses generated receipt data.
            var receiptKey = IOSInAppPurchaseManager.GetGeneratedReceiptKeyForProductIdentifier(productViewModel.ProductIdentifier);

            if (shouldDownloadContentFromStore && Foundation.NSUserDefaults.StandardUserDefaults[receiptKey] != null)
            {
                var generatedReceipt = Foundation.NSUserDefaults.StandardUserDefaults[receiptKey];

                memo_productContentDownloadAttemptWasBegunViaDownloadUsingGeneratedReceipt[productViewModel.ProductIdentifier] = true;
                manager.StartDownloadingContentUsingGeneratedReceiptData(productViewModel.ProductIdentifier, generatedReceipt, productContentVersionToDownload);
            }
            else
            {
                // When the store doesn't list the product, only an error is logged; on this path
                // the view model is not marked failed and no alert is scheduled.
                if(!manager.IsProductAvailableFromStore(productViewModel.ProductIdentifier))
                {
                    statusLog.Error("Start download was called without checking the availability of the product on the store.");
                }
                else
                {
                    productViewModel.StartStoreDownload();
                }
            }
        }

        /// <summary>
        /// Shows a one-button alert. The message asks the user to retry when
        /// AreIntermediateDownloadsAvailable is false and gives the general add-on instructions
        /// otherwise. That flag is read from the app-wide instance rather than from this one.
        /// </summary>
        static void DisplayDisconnectToDownloadAddOnDialog()
        {
            var baseMessage = NSLocalizedString("InAppPurchases.DisconnectWelmeBexAdapterBeforeAddingAddOnDialog.Message", "To add an add-on Your WelmeBex Adapter must be disconnected by pressing 'Disconnect' for the adapter then force closing the app before adding the add-on. To lock in the add-on, disconnect the adapter by pressing 'Disconnect' for the adapter, and then force close the app when downloading has completed. The add-on will load once a connection is made to the WelmeBex Adapter");

            var retryMessage = NSLocalizedString("InAppPurchases.DisconnectWelmeBexAdapterBeforeAddingAddOnDialog.RetryMessage", "Your WelmeBex Adapter is currently connected. Please disconnect by pressing 'Disconnect' for the adapter then force closing the app and then retry the download.");

            var message = AppWide.InAppPurchaseHelper.AreIntermediateDownloadsAvailable ? baseMessage : retryMessage;
            var alertView = new UIAlertView(NSLocalizedString("InAppPurchases.DisconnectWelmeBexAdapterBeforeAddingAddOnDialog.Title", "Force Close App."), message, null, NSLocalizedString("TitleOK", "OK"), null);
            // The handler dismisses the alert using its cancel button index; a sender that is not
            // a UIAlertView is ignored.
            alertView.Clicked += delegate (object s, UIButtonEventArgs ev)
            {
                var alert = s as UIAlertView;
                if (null != alert)
                    alert.DismissWithClickedButtonIndex(alert.CancelButtonIndex, true);
            };
            alertView.Show();
        }

        public void ResumeDownload(string productIdentifier)
        {
            manager.ResumeDownload(productIdentifier);
        }

        public void PauseDownload(string productIdentifier)
        {
            manager.PauseDownload(productIdentifier);
        }

        public void RestorePreviousPurchases()
        {
            // Delegates straight to the variant that skips the cellular check, so both public
            // restore entry points behave the same.
            RestorePreviousPurchasesSkipCellularCheck();
        }

        private void purchaseProductFromStore(string productIdentifier)
        {
            manager.PurchaseProduct(productIdentifier);
        }

        public void CompleteTransactionWithoutDownload(StoreKit.SKPaymentTransaction transaction)
        {
            manager.CompleteTransactionWithoutDownload(transaction);
        }

        public void RestorePreviousPurchasesSkipCellularCheck()
        {
            // The network activity indicator is switched on before the restore request is made.
            UIApplication.SharedApplication.NetworkActivityIndicatorVisible = true;

            manager.RestorePreviousPurchasesSkipCellularCheck();
        }

        private void HandleQueryInventoryResponseReceived(object sender, InAppPurchaseQueryInventoryEventArgs e)
        {
            // View models are built first (a no-op if queryInventoryCore already built them) so
            // that updateProductViewModels has view models to update with the response's
            // categories. Listeners are notified last.
            makeProductCategoryViewModels();
            updateProductViewModels(e.ProductCategories);

            OnQueryInventoryResponseReceived(e);
        }

        private void HandleQueryInventoryFailed(object sender, InAppPurchaseErrorEventArgs e)
        {
            // An empty list rather than null marks the query as finished, so QueryInventory won't
            // start another and the ForEach calls over the list don't throw.
            productCategoryViewModels = new List<InAppProductCategoryViewModel>();

            OnQueryInventoryFailed(e);
        }

        private void HandleRestoreCompletedSuccessfully(object sender, EventArgs e)
        {
            OnRestoreCompletedSuccessfully(e);
        }

        private void HandleRestoreFailedOrUserCanceled(object sender, InAppPurchaseErrorEventArgs e)
        {
            OnRestoreFailedOrUserCanceled(e);
        }

        private void HandleUserCanceled(object sender, EventArgs e)
        {
            // A cancel with no product attached is raised with null arguments, and no product view
            // model is updated.
            OnPurchaseFailedOrUserCanceled(new InAppPurchaseFailedOrUserCanceledEventArgs(null, null));
        }

        private void HandlePurchaseFailedOrUserCanceled(object sender, InAppPurchaseFailedOrUserCanceledEventArgs e)
        {
            // The product's view model is updated before listeners are told of the failure.
            getProductViewModelForProductIdentifier(e.ProductIdentifier).OnPurchaseFailedOrUserCanceled();

            OnPurchaseFailedOrUserCanceled(e);
        }

        /// <summary>
        /// Marks the product as waiting, builds a message from its title, and shows a
        /// circuit-breaker alert through CircuitBreakerChecker.ShowAlertIfNotShown. downloadStatus
        /// is read once, so the button handler acts on the sub-status as it was when the alert was
        /// built, not when the button is tapped.
        /// </summary>
        private void HandleWaitingOnContentDownload(object sender, InAppPurchaseWaitingOnContentEventArgs e)
        {
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Identifiers.Group.InAppPurchase.Name, AnalyticsHelper.Identifiers.Group.InAppPurchase.Event.WaitingOnContentDownload);

            var relevantProductViewModel = getProductViewModelForProductIdentifier(e.ProductIdentifier);
            relevantProductViewModel.OnWaitingOnContentDownload();

            var localizedString = NSLocalizedString("InAppPurchases.Notifications.WaitingOnContentDownloads.NotDownloadableNoCellular.Message", "Your WelmeBex Adapter {0} {1} purchase was successful. It will be available via Wi-Fi, but cannot be downloaded on a cellular data connection. To download the data:\n\n1.) Plug in your WelmeBex Adapter via the USB port or open Xbee.\n\n2.) Connect your iPhone via Wi-Fi to the WelmeBex Adapter or a wireless network.\n\nDo not close OBD Fusion while the download is in progress. Paused downloads will resume the next time OBD Fusion is opened when connected to the WelmeBex Adapter or a wireless network.");

            // {0} is the product title and {1} the plural looked up by that title in
            // ProductPluralStringResources. The lookup falls back to "purchases" when the title
            // has no entry.
            var message = String.Format(localizedString, relevantProductViewModel.Title, Utilities.Constants.ProductPluralStringResources.GetValueOrDefault(relevantProductViewModel.Title, "purchases"));


            var localizedButtonTitleBad = NSLocalizedString("DownloadNotification.CheckCircuitBreaker.ButtonTitle", "Check Download Circuit Breakers");
            var localizedButtonTitleGood = NSLocalizedString("DownloadNotification.HardPaused.ButtonTitle", "Check For Connectivity");
            var downloadStatus = relevantProductViewModel.DownloadStatus;

            // A tripped circuit breaker is checked right away, before the alert is shown; the
            // button handler may check it again.
            if (downloadStatus.SubStatus == DownloadSubStatus.DownloadRegularlyAttemptCircuitBreakerTripped ||
                downloadStatus.SubStatus == DownloadSubStatus.DownloadRetryCircuitBreakerTripped)
                CircuitBreakerChecker.TryCheckCircuitBreakers();

            // Only DownloadPausedAsNeedsNetworkAccess gets the connectivity title. Every other
            // sub-status, including ones that aren't circuit-breaker trips, gets the
            // circuit-breaker title.
            var localizedButtonTitle = downloadStatus.SubStatus == DownloadSubStatus.DownloadPausedAsNeedsNetworkAccess ? localizedButtonTitleGood : localizedButtonTitleBad;
            CircuitBreakerChecker.ShowAlertIfNotShown(delegate (object alertSender, UIButtonEventArgs evt) {

                AnalyticsHelper.TrackEvent(AnalyticsHelper.Identifiers.Group.InAppPurchase.Name, AnalyticsHelper.Identifiers.Group.InAppPurchase.Event.WaitingOnContentDownloadAlertShown);

                var alert = alertSender as UIAlertView;
                if (null != alert)
                    alert.DismissWithClickedButtonIndex(alert.CancelButtonIndex, true);

                // Only a ButtonIndex of -1 triggers a follow-up. A tripped breaker is checked
                // again; any other sub-status shows the how-to-check-connectivity alert.
                if (evt.ButtonIndex == -1)
                {
                    if (downloadStatus.SubStatus == DownloadSubStatus.DownloadRegularlyAttemptCircuitBreakerTripped || downloadStatus.SubStatus == DownloadSubStatus.DownloadRetryCircuitBreakerTripped)
                        CircuitBreakerChecker.TryCheckCircuitBreakers();
                    else
                        CircuitBreakerChecker.ShowHowToCheckForConnectivityAlert();

                }
            }, message, localizedButtonTitle);
        }

        private void HandlePurchaseDeferred(object sender, EventArgs e)
        {
            OnPurchaseDeferred(e);
        }

        /// <summary>
        /// Updates the view model and notifies listeners, then posts at most one app-wide
        /// notification. If the identifier equals AppWide.ReloadGaugesNotificationIdentifier, the
        /// reload-gauges notification is posted. Otherwise, for an advanced error codes add-on, the
        /// modified decode table is registered before the modified-decode notification is posted.
        /// </summary>
        private void HandleProductPurchasedOrRestored(object sender, InAppPurchaseProductIdentifierEventArgs e)
        {
            var relevantProductViewModel = getProductViewModelForProductIdentifier(e.ProductIdentifier);

            AnalyticsHelper.TrackProductPurchaseOrRestore(e.ProductIdentifier);

            relevantProductViewModel.PurchaseCompleted();

            OnProductPurchasedOrRestored(e);

            if (AppWide.ReloadGaugesNotificationIdentifier == relevantProductViewModel.ProductIdentifier)
            {
                NSNotificationCenter.DefaultCenter.PostNotificationName(AppWide.ReloadGaugesNotificationIdentifier, null);
            }
            else
            {
                var decodeAddOnDownloaded = relevantProductViewModel.ProductIdentifier.Contains(InAppProductIdentifierCategory.VehicleAdvancedErrorCodesProductParentName);
                if (decodeAddOnDownloaded)
                {
                    Utilities.WelmeBexUtilities.RegisterModifiedVehicleDecodeTable();
                    NSNotificationCenter.DefaultCenter.PostNotificationName(AppWide.ModifiedDecodeNotificationIdentifier, null);
                }
            }
        }

        private void HandleProductContentDownloadRequiresRestoreOfAllProducts(object sender, InAppPurchaseProductEventArgs e)
        {
            // The alert body is a fixed string, while the title and button text go through
            // NSLocalizedString.
            var baseMessage = "Access to this purchase was lost unexpectedly - This can be recovered on an internet-connected Wi-Fi device: Please reinstall the latest version of the app first - and then try to restore your app purchases.\n\nFor help doing so please use the support options from the Help menu on WelmeBex's demo site.";

            new UIAlertView(title: NSLocalizedString("InAppPurchases.RestoreAllProducts.Dialog.Title", "Access Lost to Purchase"),
                            message: baseMessage,
                            del: null,
                            cancelButtonTitle: NSLocalizedString("TitleOK", "OK"),
                            otherButtons: null).Show();
        }

        private void HandleProductContentDownloadUpdated(object sender, InAppPurchaseDownloadEventArgs e)
        {
            OnProductContentDownloadUpdated(e);
        }

        /// <summary>
        /// Logs and marks the view model's content download failed with a generic exception. It
        /// then schedules the purchased-product alert with delay argument 5 and raises
        /// UnableToDownloadContent.
        /// </summary>
        private void HandleUnableToDownloadContent(object sender, InAppPurchaseProductEventArgs e)
        {
            statusLog.Info("Content could not be downloaded for product: " + e.ProductIdentifier);

            var relevantProductViewModel = getProductViewModelForProductIdentifier(e.ProductIdentifier);

            relevantProductViewModel.ProductContentDownloadFailed(new InAppProductHelperException("Content could not be downloaded."));


            Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(relevantProductViewModel));

            OnUnableToDownloadContent(e);
        }

        /// <summary>
        /// Follows the same sequence as HandleUnableToDownloadContent, but the manager's error is
        /// wrapped with the UnableToSaveDownloadedContent code.
        /// </summary>
        private void HandleUnableToSaveDownloadedContent(object sender, InAppPurchaseProductErrorEventArgs e)
        {
            statusLog.Info("Unable to save downloadedContent for product: " + e.ProductIdentifier);

            var relevantProductViewModel = getProductViewModelForProductIdentifier(e.ProductIdentifier);

            relevantProductViewModel.ProductContentDownloadFailed(new InAppProductHelperException(e.Error, InAppPurchaseProductHelperErrorCode.UnableToSaveDownloadedContent));

            Utilities.BackgroundThreadHelpers.ScheduleDelayed(5, () => ShowPurchasedProductAlert(relevantProductViewModel));

            OnUnableToSaveDownloadedContent(e);
        }

        private void HandleRemovedPaymentTransactions(object sender, InAppPurchaseTransactionsEventArgs e)
        {
            OnRemovedPaymentTransactions(e);
        }

        /// <summary>
        /// Logs and raises RestorePreviousPurchasesCalledOnCellular; this method itself shows no
        /// alert.
        /// </summary>
        private void HandlePreviousPurchasesCalledOnCellular(object sender, EventArgs e)
        {
            statusLog.Info("Restore purchases called, present alert for stopping this.");

            OnRestorePreviousPurchasesCalledOnCellular(e);
        }

        public event EventHandler<InAppPurchaseQueryInventoryEventArgs> QueryInventoryResponseReceived;

        /// <summary>
        /// Raised from HandleQueryInventoryResponseReceived after the view models have been built
        /// and updated.
        /// </summary>
        protected void OnQueryInventoryResponseReceived(InAppPurchaseQueryInventoryEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(QueryInventoryResponseReceived, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseErrorEventArgs> QueryInventoryFailed;

        /// <summary>
        /// Raised from HandleQueryInventoryFailed after the view model list has been set to empty.
        /// </summary>
        protected void OnQueryInventoryFailed(InAppPurchaseErrorEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(QueryInventoryFailed, backgroundThreadArgs);
        }

        public event EventHandler RestoreCompletedSuccessfully;

        protected void OnRestoreCompletedSuccessfully(EventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(RestoreCompletedSuccessfully, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseErrorEventArgs> RestoreFailedOrUserCanceled;

        protected void OnRestoreFailedOrUserCanceled(InAppPurchaseErrorEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(RestoreFailedOrUserCanceled, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseWaitingOnContentEventArgs> WaitingOnContentDownload;

        protected void OnWaitingOnContentDownload(InAppPurchaseWaitingOnContentEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(WaitingOnContentDownload, backgroundThreadArgs);
        }

        public event EventHandler PurchaseDeferred;

        protected void OnPurchaseDeferred(EventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(PurchaseDeferred, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseTransactionsEventArgs> RemovedPaymentTransactions;

        protected void OnRemovedPaymentTransactions(InAppPurchaseTransactionsEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(RemovedPaymentTransactions, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseProductEventArgs> ProductContentDownloadRequiresRestoreOfAllProducts;

        protected void OnProductContentDownloadRequiresRestoreOfAllProducts(InAppPurchaseProductEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(ProductContentDownloadRequiresRestoreOfAllProducts, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseProductEventArgs> UnableToDownloadContent;

        protected void OnUnableToDownloadContent(InAppPurchaseProductEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(UnableToDownloadContent, backgroundThreadArgs);
        }

        public event EventHandler<InAppPurchaseProductErrorEventArgs> UnableToSaveDownloadedContent;

        protected void OnUnableToSaveDownloadedContent(InAppPurchaseProductErrorEventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(UnableToSaveDownloadedContent, backgroundThreadArgs);
        }

        public event EventHandler RestorePreviousPurchasesCalledOnCellular;

        protected void OnRestorePreviousPurchasesCalledOnCellular(EventArgs e)
        {
            var backgroundThreadArgs = new object[] { this, e };

            EventHandlerHelpers.CallBackgroundThreadUIEventHandlerIfRegistered(RestorePreviousPurchasesCalledOnCellular, backgroundThreadArgs);
        }

        /// <summary>
        /// Holds the flags read by getSharedDatabaseAndPurchasedDownloads. IsSharedProduct and
        /// WasPurchased have getters, while ProductIdentifier and NeedsUpdated can only be set.
        /// </summary>
        internal class SharedDatabaseProductForDownload
        {
            private string productIdentifier;
            internal string ProductIdentifier
            {
                set
                {
                    this.productIdentifier = value;
                }
            }

            bool isSharedProduct;
            internal bool IsSharedProduct
            {
                get
                {
                    return this.isSharedProduct;
                }
                set
                {
                    this.isSharedProduct = value;
                }
            }

            bool wasPurchased;
            internal bool WasPurchased
            {
                get
                {
                    return this.wasPurchased;
                }
                set
                {
                    this.wasPurchased = value;
                }
            }

            bool needsUpdated;
            internal bool NeedsUpdated
            {
                set
                {
                    this.needsUpdated = value;
                }
            }
        }

        /// <summary>
        /// Carries a shared-product flag, a purchased flag and a content version; all three
        /// properties are setter-only.
        /// </summary>
        internal class ContentVersionAndPurchasedFlag
        {
            bool isSharedProduct;
            internal bool IsSharedProduct
            {
                set
                {
                    this.isSharedProduct = value;
                }
            }

            bool wasPurchased;
            internal bool WasPurchased
            {
                set
                {
                    this.wasPurchased = value;
                }
            }

            string contentVersion;
            internal string ContentVersion
            {
                set
                {
                    this.contentVersion = value;
                }
            }
        }
    }
}

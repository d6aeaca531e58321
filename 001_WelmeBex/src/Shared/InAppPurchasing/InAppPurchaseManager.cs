/*
 * Wraps the StoreKit default payment queue for loading the product catalogue, buying, restoring
 * and managing hosted content downloads, and reports every outcome as a .NET event. The
 * constructor registers an InAppPurchasePaymentTransactionObserver on the queue, and that observer
 * calls back into the OnTransaction*, OnDownload* and OnRestore* handler methods here, which only
 * finish transactions and raise events. QueryInventory starts a products request with this object
 * as delegate; ReceivedResponse then builds the inventory from the ordered categories, marking
 * unauthorized categories and products and attaching receipt purchases and any queued download
 * state. PurchaseProduct looks products up in availableProductCategories, which only
 * ReceivedResponse sets, so an inventory response must arrive before any purchase. The restore
 * methods set restorePurchasesInProgress, and the next inventory response reads it to resume
 * stalled downloads and then clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using StoreKit;
using UIKit;
using System.Net.Http;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	public partial class InAppPurchaseManager : SKProductsRequestDelegate, IInAppPurchaseTransactionHandler
	{
		/// <summary>
		/// Integer form of StoreKit's PaymentCancelled code, so it can be compared with plain
		/// integer error codes.
		/// </summary>
		internal static readonly int SKUserCancelledErrorCode = (int)SKError.PaymentCancelled;

		protected SKProductsRequest productsRequest;
		/// <summary>
		/// Category list from the last QueryInventory call; ReceivedResponse builds the inventory
		/// from it, so results keep the caller's order.
		/// </summary>
		List<InAppProductIdentifierCategory> orderedProductCategories;
		/// <summary>
		/// Null until the first ReceivedResponse, which replaces it on every response.
		/// </summary>
		List<InAppProductCategory> availableProductCategories;
		internal InAppPurchasePaymentTransactionObserver transactionObserver;
		IStatusLog statusLog;
		/// <summary>
		/// Set by both restore methods and cleared only at the end of ReceivedResponse; while true,
		/// that response resumes downloads left Waiting, Failed or Cancelled.
		/// </summary>
		bool restorePurchasesInProgress = false;
		/// <summary>
		/// Maps a product identifier to the identifier used for receipt lookup; null or a missing
		/// key means the product's own identifier is used.
		/// </summary>
		Dictionary<string, string> externalProductContentVersionDictionary = null;

		public bool CanMakePayments => 
			SKPaymentQueue.CanMakePayments;

		public SKPaymentTransaction[] CurrentTransactions => 
			DefaultQueue.Transactions;

		/// <summary>
		/// Virtual so a subclass can supply another queue; every queue call in this class goes
		/// through this property.
		/// </summary>
		public virtual SKPaymentQueue DefaultQueue => 
			SKPaymentQueue.DefaultQueue;

		public virtual IReceiptVerifier ReceiptVerifier => 
			InAppPurchaseReceiptHelper.Instance;

		/// <summary>
		/// True if any queued transaction has a download in any state.
		/// </summary>
		protected bool HasCurrentDownloads => 
			CurrentTransactions.SelectMany(t => t.Downloads).Any();

		/// <summary>
		/// Narrower than HasCurrentDownloads: only downloads in the Active state count.
		/// </summary>
		protected bool HasActiveDownloads => 
			CurrentTransactions.SelectMany(t => t.Downloads).Where(d => d.DownloadState == SKDownloadState.Active).Any();

		/// <summary>
		/// The observer is registered here and nowhere else, so StoreKit callbacks reach this
		/// object from construction onward.
		/// </summary>
		public InAppPurchaseManager(IStatusLog statusLog)
		{
			this.statusLog = statusLog;

			transactionObserver = new InAppPurchasePaymentTransactionObserver(this, statusLog);
			DefaultQueue.AddTransactionObserver(transactionObserver);
		}

		/// <summary>
		/// Without a connection this fails at once through RestoreFailed. On cellular with an
		/// active download it raises the static cellular event and starts nothing, leaving the
		/// caller to choose RestorePreviousPurchasesSkipCellularCheck.
		/// </summary>
		public void RestorePreviousPurchases()
		{
			if (ConnectivityInfo.HasConnection == false)
			{
				OnRestoreFailed(
					new InAppPurchaseErrorEventArgs(
						new Exception(InAppPurchaseResources.NeedInternetConnectionError)));
				return;
			}
			// Both conditions are needed: on cellular with no active download the restore goes
			// ahead.
			if (ConnectivityInfo.IsOverCellular && HasActiveDownloads)
			{
				OnRestorePreviousPurchasesCalledOnCellular(EventArgs.Empty);
				return;
			}

			// We wait until we have received word of the restore before checking receipt.  It's possible the receipt doesn't 
			// exist at all and we will need to get a new one that contains the restored purchases.

			// states to go through
			// 1.  Receive word of restore
			// 2.  Get the receipt
			// 3.  Receive word that the receipt was verified and get the receipt's contents
			restorePurchasesInProgress = true;
			DefaultQueue.RestoreCompletedTransactions();
		}

		/// <summary>
		/// Same as RestorePreviousPurchases but without the cellular and active-download guard;
		/// only the connection check remains.
		/// </summary>
		public void RestorePreviousPurchasesSkipCellularCheck()
		{
			if (ConnectivityInfo.HasConnection == false)
			{
				OnRestoreFailed(
					new InAppPurchaseErrorEventArgs(
						new Exception(InAppPurchaseResources.NeedInternetConnectionError)));
				return;
			}

			// We wait until we have received word of the restore before checking receipt.  It's possible the receipt doesn't 
			// exist at all and we will need to get a new one that contains the restored purchases.

			// states to go through
			// 1.  Receive word of restore
			// 2.  Get the receipt
			// 3.  Receive word that the receipt was verified and get the receipt's contents
			restorePurchasesInProgress = true;
			DefaultQueue.RestoreCompletedTransactions();
		}

		/// <summary>
		/// Each category enumerates product identifiers. They are flattened into one NSSet, so an
		/// identifier listed in two categories is requested once. The result arrives later in
		/// ReceivedResponse or RequestFailed.
		/// </summary>
		internal void QueryInventory(List<InAppProductIdentifierCategory> productCategories, Dictionary<string, string> externalProductContentVersionDictionary)
		{
			this.orderedProductCategories = productCategories;
			this.externalProductContentVersionDictionary = externalProductContentVersionDictionary;

            var productIdentifiers = productCategories.SelectMany(category => category);
            var data = productIdentifiers.ToList();
            SKProductsRequest request = new SKProductsRequest(new NSSet(data.ToArray()));
            // This object is the delegate, so the response lands in this class's ReceivedResponse
            // and RequestFailed overrides.
            request.Delegate = this;
			request.Start();
		}

		/// <summary>
		/// Only queues the payment; the outcome comes later through the observer into
		/// OnTransactionFailed, OnTransactionCompleted, OnTransactionWaitingOnContent or
		/// OnTransactionDeferred.
		/// </summary>
		public void PurchaseProduct(string productIdentifier)
		{
			try
			{
				CheckForInternetAndThrowExceptionIfNone("PurchaseProduct");
			}
			catch (Exception e)
			{
				statusLog.AddToLog("InAppPurchaseException caught in PurchaseProduct");
				statusLog.AddExceptionInfoToLog(e);

				// A missing connection is reported the same way as a failed or cancelled purchase,
				// and nothing is queued.
				OnPurchaseFailedOrUserCanceled(new InAppPurchaseFailedOrUserCanceledEventArgs(e));
				return;
			}

            // Depends on availableProductCategories from ReceivedResponse; Find returns the first
            // product whose StoreKit identifier matches.
            var product = availableProductCategories
				.SelectMany(category => category)
				.ToList()
				.Find(foundProduct => foundProduct.Product.ProductIdentifier == productIdentifier);

			// An unknown product is only logged, and no event is raised.
			if (product == null)
			{
				statusLog.AddToLog("Tried to purchase " + productIdentifier + " without having a product found for it.");
				return;
			}

            var payment = SKPayment.CreateFrom(product.Product);
            DefaultQueue.AddPayment(payment);
		}

		void startDownload(SKDownload download)
		{
			statusLog.AddToLog("Starting the download of the content for " + download.Transaction.Payment.ProductIdentifier);
			DefaultQueue.StartDownloads(new SKDownload[] { download });
		}

		/// <summary>
		/// Takes the first download with a matching content identifier across all queued
		/// transactions, and says whether there was one. If none matches, the call is only logged.
		/// </summary>
		public bool StartDownload(string productIdentifier)
		{
			// Selects transactions that hold a matching download, flattens all their downloads,
			// then takes the first match. For example, with transaction A holding download x and
			// transaction B holding y and p, asking for p returns B's download p.
			var download = CurrentTransactions
				.Where(t => t.Downloads.Any(found => found.ContentIdentifier == productIdentifier))
				.SelectMany(t => t.Downloads)
				.FirstOrDefault(dl => dl.ContentIdentifier == productIdentifier);

			if (download == null)
			{
				statusLog.AddToLog("Tried to start " + productIdentifier + "without having download found for it.");
				return false;
			}

			startDownload(download);
			return true;
		}

		/// <summary>
		/// Resuming uses the same StartDownloads call as starting, so it also works for a download
		/// that was cancelled through PauseDownload.
		/// </summary>
		public void ResumeDownload(string productIdentifier)
		{
			var download = CurrentTransactions
                .Where(t => t.Downloads.Any(found => found.ContentIdentifier == productIdentifier))
                .SelectMany(t => t.Downloads)
                .FirstOrDefault(dl => dl.ContentIdentifier == productIdentifier);

			if (download == null)
			{
				statusLog.AddToLog("Tried to resume " + productIdentifier + "without having download found for it.");
				return;
			}

			resumeDownload(download);
		}

		void resumeDownload(SKDownload download)
		{
			statusLog.AddToLog("Resuming the stored download of the content for " + download.Transaction.Payment.ProductIdentifier);
			DefaultQueue.StartDownloads(new SKDownload[] { download });
		}

		/// <summary>
		/// Same lookup as StartDownload; an unknown identifier is only logged.
		/// </summary>
		public void PauseDownload(string productIdentifier)
		{
            var download = CurrentTransactions
                .Where(t => t.Downloads.Any(found => found.ContentIdentifier == productIdentifier))
                .SelectMany(t => t.Downloads)
                .FirstOrDefault(dl => dl.ContentIdentifier == productIdentifier);

            if (download == null)
			{
				statusLog.AddToLog("Tried to pause " + productIdentifier + "without having download found for it.");
				return;
			}

			pauseDownload(download);
		}

		void pauseDownload(SKDownload download)
		{
			statusLog.AddToLog("Canceling the stored download of the content for " + download.Transaction.Payment.ProductIdentifier);
			// Pausing here cancels the download on the queue; ResumeDownload later starts it again
			// through StartDownloads.
			DefaultQueue.CancelDownloads(new SKDownload[] { download });
		}

		/// <summary>
		/// Finishes the transaction and raises no event.
		/// </summary>
		public void CompleteTransactionWithoutDownload(SKPaymentTransaction transaction)
		{
			finishTransaction(transaction);
		}

        protected void finishTransaction(SKPaymentTransaction transaction)
		{
			statusLog.AddToLog("Finished transaction for " + transaction.Payment.ProductIdentifier + 
							   " with TransactionIdentifier: " + transaction.TransactionIdentifier);
			DefaultQueue.FinishTransaction(transaction);
		}

		protected void CheckForInternetAndThrowExceptionIfNone(string inAppPurchaseOperation)
		{
			// The message is joined by concatenation; for "PurchaseProduct" it reads "You need an
			// internet connection to PurchaseProduct.".
			if (ConnectivityInfo.HasConnection == false)
				InAppPurchaseHelper.ThrowInAppPurchaseException(
					string.Format("You need an internet connection to " + inAppPurchaseOperation + "."));
		}

		/// <summary>
		/// The failed transaction leaves the queue, and PurchaseFailedOrUserCanceled tells why (or that the user
		/// cancelled).
		/// </summary>
		public void OnTransactionFailed(SKPaymentTransaction transaction)
		{
			// Finished before the event so the failed transaction leaves the queue whatever the
			// handlers do.
			finishTransaction(transaction);

			var error = transaction.Error;
			// With no error object the description is null and the last argument is true; with an
			// error it carries the localized description and false.
			OnPurchaseFailedOrUserCanceled(new InAppPurchaseFailedOrUserCanceledEventArgs(
				transaction.Payment.ProductIdentifier, "Purchase Failed", error == null ? null : error.LocalizedDescription, error == null));
		}
        
		/// <summary>
		/// A purchased or restored transaction without content leaves the queue, and ProductPurchasedOrRestored
		/// tells of it.
		/// </summary>
		public void OnTransactionCompleted(SKPaymentTransaction transaction)
		{
			// Finishing comes first, so subscribers see the purchase as already settled.
			CompleteTransactionWithoutDownload(transaction);
			OnProductPurchasedOrRestored(new InAppPurchaseProductIdentifierEventArgs(transaction.Payment.ProductIdentifier));
		}
		
		/// <summary>
		/// The transaction is not finished here; it stays queued until its download finishes, when
		/// the observer finishes it.
		/// </summary>
		public void OnTransactionWaitingOnContent(SKPaymentTransaction transaction, bool isOnCellular)
		{
			OnWaitingOnContentDownload(new InAppPurchaseWaitingOnContentEventArgs(
                transaction, isOnCellular));
		}

		public void OnTransactionDeferred(SKPaymentTransaction transaction)
		{
			OnPurchaseDeferred(EventArgs.Empty);
		}

		/// <summary>
		/// Raises the same event as OnDownloadUpdated; the observer calls both for a finished
		/// download, so subscribers receive it twice.
		/// </summary>
		public void OnSaveDownload(InAppDownload download)
		{
			OnProductContentDownloadUpdated(new InAppPurchaseDownloadEventArgs(download));
		}

		public void OnDownloadUpdated(InAppDownload download)
		{
			OnProductContentDownloadUpdated(new InAppPurchaseDownloadEventArgs(download));
		}

		public void OnUnableToDownloadContent(string productIdentifier)
		{
			OnUnableToDownloadContent(
				new InAppPurchaseProductEventArgs(productIdentifier));
		}

		// Restore observer calls
		public void OnRestoreCompletedTransactionsFailedWithError(NSError error)
		{
			// The native error is turned into an exception so RestoreFailed subscribers handle it
			// like the offline case.
			OnRestoreFailed(new InAppPurchaseErrorEventArgs(NativeError.ConvertToException(error)));
		}

		public void OnRemovedTransactions(SKPaymentTransaction[] transactions)
		{
			OnRemovedPaymentTransactions(
				new InAppPurchaseTransactionsEventArgs(transactions));
		}

		public void OnRestoredCompletedTransactionsFinishedSuccessfully()
		{
			OnRestoreCompleted(EventArgs.Empty);
		}

		// SKProductsRequest delegate calls

		public override void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
		{
			// Replaced on every response, so PurchaseProduct always sees the latest catalogue.
			this.availableProductCategories = makeAvailableProductCategories(response.Products);

			statusLog.AddToLog(
@"Inventory results include:
" + response);

			// We use the unrecognized product identifiers to determine which purchase categories
			// the app does not currently have access to.
			var unrecognizedProductIdentifiers = response.InvalidProductIdentifiers;
			// Built from orderedProductCategories rather than the response, so every requested
			// category appears, including ones StoreKit did not return.
			var inventory = InAppPurchaseQueryInventoryResult.Create(this.orderedProductCategories);

			foreach (var category in inventory)
			{
				// A category missing from the response is marked unauthorized as a whole, and its
				// products get no receipt or download checks.
				if (this.availableProductCategories.Any(foundCategory => foundCategory.Identifier == category.Identifier) == false)
				{
					category.SetCategoryAsUnauthorized();
					continue;
				}

				// Single throws if two available categories share an identifier, so identifiers
				// must be unique.
				var availableProduct = this.availableProductCategories
                    .Single(foundCategory => foundCategory.Identifier == category.Identifier);

                foreach (var product in category)
                {
                    // Invalid identifiers arrive as native strings and are compared through
                    // ToString; such a product is marked unauthorized and skips the remaining
                    // steps.
                    if (unrecognizedProductIdentifiers.Select(productIdentifier => productIdentifier.ToString()).Contains(product.ProductIdentifier))
                    {
                        product.SetProductAsUnauthorized();
                        continue;
                    }

                    // The localized title is copied only when a matching StoreKit product exists;
                    // otherwise the name is left unchanged.
                    var availableProductWithName = availableProduct
                        .Where(foundProduct => foundProduct.Product.ProductIdentifier == product.ProductIdentifier);
                    if (availableProductWithName.Any())
                        product.Name = availableProductWithName.First().Product.LocalizedTitle;

                    // Example: with a mapping from "book" to "book_v2", the receipt is searched
                    // for "book_v2" while the download lookup below still uses "book".
                    string purchasedProductIdentifier = product.ProductIdentifier;
                    if (externalProductContentVersionDictionary != null)
                    {
                        // This bit of code handles the mapping of a product identifier that does not include 
                        // the content version as part of the identifier to one that does
                        if (externalProductContentVersionDictionary.ContainsKey(product.ProductIdentifier))
                        {
                            purchasedProductIdentifier = externalProductContentVersionDictionary[product.ProductIdentifier];
                        }
                    }

                    // Verification reruns for each authorized product. ReceiptPurchases is empty
                    // unless the receipt is verified, so an unverified receipt marks every product
                    // not purchased; only the first matching purchase is attached.
                    ReceiptVerifier.VerifyReceipt();
                    IEnumerable<InAppPurchase> receiptsForPurchasedProduct = ReceiptVerifier.ReceiptPurchases.Where(
                        foundPurchase => foundPurchase.ProductID == purchasedProductIdentifier);
                    if (receiptsForPurchasedProduct.Any())
                    {
                        InAppPurchase purchaseReceipt = receiptsForPurchasedProduct.FirstOrDefault();
                        product.SetPurchaseReceipt(purchaseReceipt);
                    }
                    else
                    {
                        product.SetProductAsNotPurchased();
                    }

                    // Matched on the unmapped identifier, the same lookup StartDownload uses.
                    var existingDownload = CurrentTransactions
                        .Where(t => t.Downloads.Any(found => found.ContentIdentifier == product.ProductIdentifier))
                        .SelectMany(t => t.Downloads)
                        .FirstOrDefault(dl => dl.ContentIdentifier == product.ProductIdentifier);

                    if (existingDownload == null)
                        continue;

                    statusLog.AddToLog("Found existing download state for " + existingDownload.ContentIdentifier + ": " + existingDownload.DownloadState);

                    // A download error takes precedence over the download state, so a product with
                    // an error gets no status snapshot.
                    if (existingDownload.Error != null)
                    {
                        var error = new InAppPurchaseDownloadException(
                            existingDownload.Error.Description,
                            existingDownload.Error.LocalizedRecoverySuggestion,
                            downloadFailed: existingDownload.Error != null);

                        product.SetDownloadError(error);
                    }
                    else
                    {
                        // Waiting, Failed or Cancelled downloads are resumed only while a restore
                        // is in progress; otherwise the product is left without download status. A
                        // resumed download also gets no status here.
                        if (existingDownload.State == SKDownloadState.Waiting ||
                            existingDownload.State == SKDownloadState.Failed ||
                            existingDownload.State == SKDownloadState.Cancelled)
                        {

                            // An unsuccessful and incomplete download means it is in restored state and it 
                            // needs to be resumed.

                            if (restorePurchasesInProgress == false)
                                continue;

                            resumeDownload(existingDownload);
                        }
                        else
                        {
                            // Any other state, such as Active, Paused or Finished, becomes a
                            // status snapshot on the product.
                            var download = CreateInAppPurchaseDownload(
                                existingDownload);

                            product.SetDownloadStatus(download);
                        }
                    }
                }
            }

			// Cleared after every response, whether or not a restore had set it.
			restorePurchasesInProgress = false;

			// The unrecognized identifiers are passed along with the inventory.
			OnQueryInventoryResponseReceived(new InAppPurchaseQueryInventoryEventArgs(inventory, unrecognizedProductIdentifiers.ToList()));
		}
        
		public override void RequestFailed(SKRequest request, NSError error)
		{
			OnQueryInventoryFailed(new InAppPurchaseErrorEventArgs(NativeError.ConvertToException(error)));
		}

		/// <summary>
		/// Skips a null transaction; missing dates log as empty text, and only a Failed transaction
		/// includes its error description.
		/// </summary>
		public static void LogTransactionInfo(Action<string> log, SKPaymentTransaction transaction)
		{
			if (transaction == null)
				return;

			string transactionDate = string.Empty;
			if (transaction.TransactionDate != null)
				transactionDate = transaction.TransactionDate.ToString();

			string originalTransactionDate = string.Empty;
			if (transaction.OriginalTransaction != null && transaction.OriginalTransaction.TransactionDate != null)
				originalTransactionDate = transaction.OriginalTransaction.TransactionDate.ToString();

			string errorInformation = string.Empty;
			if (transaction.Error != null)
				errorInformation = transaction.Error.ToString();

			string transactionStatus = string.Empty;
			if (transaction.TransactionState == SKPaymentTransactionState.Failed)
				transactionStatus = "Status: Failed:\r\nInformation: " + errorInformation;
			else
				transactionStatus = "Status: " + transaction.TransactionState;

			log
			(
@"TransactionDate: " + transactionDate + 
"\r\nOriginalTransactionDate: " + originalTransactionDate + 
"\r\n%@" + transactionStatus + 
"\r\nPayment Information:\r\nProductIdentifier: " + transaction.Payment.ProductIdentifier
			);
		}

		/// <summary>
		/// Skips a null download; an absent error is logged as "None".
		/// </summary>
		public static void LogDownloadInfo(Action<string> log, SKDownload download)
		{
			if (download == null)
				return;

			string errorInformation = "None";
			if (download.Error != null)
				errorInformation = download.Error.ToString();

			log
			(
@"Download Info:
" + "ProductIdentifier: " + download.ContentIdentifier + 
"\r\nStatus: " + download.State + 
"\r\nError: " + errorInformation + 
"\r\nContentState: " + download.State + 
"\r\nProgress: " + download.Progress + 
"\r\nTimeRemaining: " + download.TimeRemaining + 
"\r\nLength (before download): " + download.ContentLength +
"\r\nBytes Downloaded (so far, or final upon Finish): " + download.BytesDownloaded
			);
		}

		public static InAppPurchaseDownload CreateInAppPurchaseDownload(SKDownload download)
		{
			// Uses the transaction attached to the download.
			return CreateInAppPurchaseDownload(download, download.Transaction);
		}

		public static InAppPurchaseDownload CreateInAppPurchaseDownload(SKDownload download, SKPaymentTransaction transaction)
		{
			// Example: a content path of "/Caches/X" and transaction identifier "1000" give
			// "/Caches/X/ContentForTransaction_1000", with "Contents" beneath it. Without a
			// content URL the path is just "ContentForTransaction_1000".
			var file = Path.Combine(download.ContentUrl?.Path ?? string.Empty, ("ContentForTransaction_" + transaction.TransactionIdentifier));
            // A new message, so the status code, reason and version passed below are its defaults,
            // not anything received from the store.
            var httpResponse = new HttpResponseMessage();

            var contentPath = Path.Combine(file, "Contents");
			var contentPathType = CreateInAppDownloadContentPath(contentPath);
			
			InAppPurchaseDownload result = new InAppPurchaseDownload(
				new CrossPlatformInAppDownload(download.ContentIdentifier, 
											   transaction.TransactionIdentifier, 
											   transaction.OriginalTransaction?.TransactionIdentifier,
												
											   options: InAppDownloadOptions.None,
											   contentState: download.DownloadState, 
											   progress: (int)download.Progress, 
											   timeRemaining: (long)download.TimeRemaining,
											   contentLength: download.ContentLength,
											   bytesDownloaded: download.BytesDownloaded),
				new InAppDownloadContent(
					new CrossPlatformInAppDownloadResponse(
						new CrossPlatformHttpResponseMessage((int)httpResponse.StatusCode, httpResponse.ReasonPhrase, httpResponse.Version), 
						file,
						new InAppDownloadResponseContentMetaData(
							contentUrl: download.ContentUrl?.ToString() ?? string.Empty,
							contentIdentifier: download.ContentIdentifier,
							contentVersion: download.ContentVersion,
							contentLength: (int)download.ContentLength,
							contentPath: contentPath,
							contentPathType: contentPathType))));

			// Links the download to the product identifier and application username of the paying
			// transaction.
			result.AssociatePayment(
				new InAppPurchasePayment(
					transaction.Payment.ProductIdentifier, 
					transaction.Payment.ApplicationUsername));

			return result;
		}

		// Events

		internal event EventHandler<InAppPurchaseQueryInventoryEventArgs> QueryInventoryResponseReceived;
		/// <summary>
		/// Each raiser copies the delegate to a local first, so an unsubscribe between the null
		/// check and the call cannot leave a null handler.
		/// </summary>
		internal void OnQueryInventoryResponseReceived(InAppPurchaseQueryInventoryEventArgs e)
		{
			var handler = QueryInventoryResponseReceived;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler<InAppPurchaseErrorEventArgs> QueryInventoryFailed;
		protected void OnQueryInventoryFailed(InAppPurchaseErrorEventArgs e)
		{
			var handler = QueryInventoryFailed;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler RestoreUserCancelled;
		protected void OnRestoreUserCancelled(EventArgs e)
		{
			var handler = RestoreUserCancelled;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler<InAppPurchaseErrorEventArgs> RestoreFailed;
		protected void OnRestoreFailed(InAppPurchaseErrorEventArgs e)
		{
			var handler = RestoreFailed;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler RestoreCompletedSuccessfully;
		protected void OnRestoreCompleted(EventArgs e)
		{
			var handler = RestoreCompletedSuccessfully;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Raised from OnTransactionCompleted for purchased or restored transactions that have no
		/// downloads.
		/// </summary>
		internal event EventHandler<InAppPurchaseProductIdentifierEventArgs> ProductPurchasedOrRestored;
		internal void OnProductPurchasedOrRestored(InAppPurchaseProductIdentifierEventArgs e)
		{
			var handler = ProductPurchasedOrRestored;

			if (handler != null)
				handler(this, e);
		}

		internal event EventHandler<InAppPurchaseFailedOrUserCanceledEventArgs> PurchaseFailedOrUserCanceled;
		internal void OnPurchaseFailedOrUserCanceled(InAppPurchaseFailedOrUserCanceledEventArgs e)
		{
			var handler = PurchaseFailedOrUserCanceled;

			if (handler != null)
				handler(this, e);
		}

		internal void OnWaitingOnContentDownload(InAppPurchaseWaitingOnContentEventArgs e)
		{
			var handler = WaitingOnContentDownload;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler PurchaseDeferred;
		protected void OnPurchaseDeferred(EventArgs e)
		{
			var handler = PurchaseDeferred;

			if (handler != null)
				handler(this, e);
		}

		public event EventHandler<InAppPurchaseTransactionsEventArgs> RemovedPaymentTransactions;
		protected void OnRemovedPaymentTransactions(InAppPurchaseTransactionsEventArgs e)
		{
			var handler = RemovedPaymentTransactions;

			if (handler != null)
				handler(this, e);
		}

		internal event EventHandler<InAppPurchaseDownloadEventArgs> ProductContentDownloadUpdated;
		internal void OnProductContentDownloadUpdated(InAppPurchaseDownloadEventArgs e)
		{
			var handler = ProductContentDownloadUpdated;

			if (handler != null)
				handler(this, e);
		}

		internal event EventHandler<InAppPurchaseProductEventArgs> ProductContentDownloadRequiresRestoreOfAllProducts;
		internal void OnProductContentDownloadRequiresRestoreOfAllProducts(InAppPurchaseProductEventArgs e)
		{
			var handler = ProductContentDownloadRequiresRestoreOfAllProducts;

			if (handler != null)
				handler(this, e);
		}

		internal event EventHandler<InAppPurchaseProductEventArgs> UnableToDownloadContent;
		internal void OnUnableToDownloadContent(InAppPurchaseProductEventArgs e)
		{
			var handler = UnableToDownloadContent;

			if (handler != null)
				handler(this, e);
		}

		internal event EventHandler<InAppPurchaseProductErrorEventArgs> UnableToSaveDownloadedContent;
		internal void OnUnableToSaveDownloadedContent(InAppPurchaseProductErrorEventArgs e)
		{
			var handler = UnableToSaveDownloadedContent;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Static, so one subscription covers every manager instance; the sender is the instance
		/// that refused the restore.
		/// </summary>
		public static event EventHandler RestorePreviousPurchasesCalledOnCellular;
		protected void OnRestorePreviousPurchasesCalledOnCellular(EventArgs e)
		{
			var handler = RestorePreviousPurchasesCalledOnCellular;

			if (handler != null)
				handler(this, e);
		}
	}
}

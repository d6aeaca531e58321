using System.Linq;
using Foundation;
using StoreKit;
using System.Collections.Generic;
using WelmeBex.Shared;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Added to the default payment queue by InAppPurchaseManager. StoreKit calls it for every
	/// transaction and download change, including ones left from earlier launches.
	/// </summary>
	internal class InAppPurchasePaymentTransactionObserver : SKPaymentTransactionObserver
	{
		IInAppPurchaseTransactionHandler inAppPurchaseManager;
		IStatusLog statusLog;
		
		List<SKPaymentTransaction> pendingDownloadTransactions;

		internal InAppPurchasePaymentTransactionObserver(IInAppPurchaseTransactionHandler inAppPurchaseHandler, IStatusLog statusLog)
		{
			this.inAppPurchaseManager = inAppPurchaseHandler;
			this.statusLog = statusLog;

			this.pendingDownloadTransactions = new List<SKPaymentTransaction>();
		}
				
		// Sent when the download state has changed.
		public override void UpdatedDownloads(SKPaymentQueue queue, SKDownload[] downloads)
		{
			// Only Active, Finished and Failed are passed on. Waiting, Paused and Cancelled are
			// logged and otherwise ignored.
			foreach (var download in downloads)
			{
				statusLog.AddToLog("Download for " + download.ContentIdentifier + " updated to: " + download.DownloadState);

				switch (download.DownloadState)
				{
					case SKDownloadState.Waiting:
						break;
					case SKDownloadState.Active:
						statusLog.AddToLog("Server estimated this much time, in seconds, will remain until download is completed: " + download.TimeRemaining);
						inAppPurchaseManager.OnDownloadUpdated(
							InAppPurchaseManager.CreateInAppPurchaseDownload(download));
						break;
					case SKDownloadState.Paused:
						break;
					// The content is handed over for saving before the transaction is finished,
					// because finishing removes the transaction and its downloads from the queue.
					case SKDownloadState.Finished:
						inAppPurchaseManager.OnSaveDownload(
							InAppPurchaseManager.CreateInAppPurchaseDownload(download));
						inAppPurchaseManager.OnDownloadUpdated(
							InAppPurchaseManager.CreateInAppPurchaseDownload(download));
						queue.FinishTransaction(download.Transaction);
						break;
					// The transaction is left unfinished here, so the download stays in the queue
					// where it can be found again.
					case SKDownloadState.Failed:
						InAppPurchaseManager.LogDownloadInfo(statusLog.AddToLog, download);
						var downloadException = InAppPurchaseHelper.CreateInAppDownloadExceptionFromSource(statusLog, download.Error);
						var inAppDownload = InAppPurchaseManager.CreateInAppPurchaseDownload(download);
						inAppDownload.DownloadError = downloadException;
						inAppPurchaseManager.OnDownloadUpdated(inAppDownload);
						break;
					case SKDownloadState.Cancelled:
						break;
				}
			}
		}

		// Sent when the state of a transaction has changed.
		public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{
			foreach (var transaction in transactions)
			{
				// Logging for diagnosis
				InAppPurchaseManager.LogTransactionInfo(statusLog.AddToLog, transaction);
				
				switch (transaction.TransactionState)
				{
					// A purchase without downloads is finished at once. One with downloads stays
					// open until its content reaches Finished.
					case SKPaymentTransactionState.Purchased:
						handlePurchasedTransaction(transaction);
						break;
					case SKPaymentTransactionState.Failed:
						inAppPurchaseManager.OnTransactionFailed(transaction);
						break;
					case SKPaymentTransactionState.Restored:
						handleRestoredTransaction(transaction);
						break;
					case SKPaymentTransactionState.Deferred:
						inAppPurchaseManager.OnTransactionDeferred(transaction);
						break;
					case SKPaymentTransactionState.Purchasing:
						break;
				}
			}
		}

		// Sent when transactions are removed from the queue (via finishTransaction:).
		public override void RemovedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{
			statusLog.AddToLog("Removed " + transactions.Length + " transactions from the queue: Purchases that have been completed but do not determine product content access one way or another.");
			foreach (var transaction in transactions)
			{
				// Logging for diagnosis
				InAppPurchaseManager.LogTransactionInfo(statusLog.AddToLog, transaction);

				if (transaction.Downloads == null || transaction.Downloads.Length == 0)
				{
					inAppPurchaseManager.CompleteTransactionWithoutDownload(transaction);
					continue;
				}

				statusLog.AddToLog("Attempting to start downloads for the transaction (in the RemovedTransactions override):");
				foreach (var download in transaction.Downloads)
				{
					statusLog.AddToLog("Starting download for " + download.ContentIdentifier);

					queue.StartDownloads(new SKDownload[] { download });
				}
				queue.FinishTransaction(transaction);
			}
			inAppPurchaseManager.OnRemovedTransactions(transactions);
		}

		// Sent when all transactions from the user's purchase history have successfully been added back to the queue.
		public override void RestoreCompletedTransactionsFinished(SKPaymentQueue queue)
		{
			// This indicates that the restore was successful.  Not that there 
			// is necessarily anything to restore.
			inAppPurchaseManager.OnRestoredCompletedTransactionsFinishedSuccessfully();
		}

		// Sent when an error is encountered while adding transactions from the user's purchase history back to the queue.
		/* Unlike SKPaymentTransactionObserver's UpdatedTransactions when it returns error,
		 * RestoreCompletedTransactionsFailedWithError MUST finishTransaction or else it will cause 
		 * problems when trying to restore after deleting and reinstalling an app.
		 * For this reason, I do not want to pass along the transaction, but treat this situation as something
		 * that SKDownloadState.Cancelled would accomplish.
		 */
		public override void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, NSError error)
		{
			// Every queued transaction is finished here, not only restored ones, including
			// purchases still waiting on content.
			foreach (var transaction in queue.Transactions)
				queue.FinishTransaction(transaction);

			inAppPurchaseManager.OnRestoreCompletedTransactionsFailedWithError(error);
		}

		private void handlePurchasedTransaction(SKPaymentTransaction transaction)
		{
			if (transaction.Downloads == null || transaction.Downloads.Length == 0)
			{
				inAppPurchaseManager.OnTransactionCompleted(transaction);
				return;
			}

			inAppPurchaseManager.OnTransactionWaitingOnContent(transaction, ConnectivityInfo.IsOverCellular);
		}
		
		// Restoration logic may be slightly different than original purchase logic
		// - no need to complete transaction
		// - there is an original transaction
		// - receipt needs to be checked (and refreshed) to include
		//   product in restore
		private void handleRestoredTransaction(SKPaymentTransaction transaction)
		{
			// Handled the same way as a new purchase: finished at once without content, otherwise
			// kept open until its content is downloaded.
			if (transaction.Downloads == null || transaction.Downloads.Length == 0)
			{
				inAppPurchaseManager.OnTransactionCompleted(transaction);
				return;
			}

			inAppPurchaseManager.OnTransactionWaitingOnContent(transaction, ConnectivityInfo.IsOverCellular);
		}
	}
}

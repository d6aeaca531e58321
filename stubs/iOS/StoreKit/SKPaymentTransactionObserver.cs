// Stand-in of iOS's StoreKit.SKPaymentTransactionObserver (host): hears the payment queue's changes.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// Hears the changes of the payment queue, on the main thread.
	/// </summary>
	public abstract class SKPaymentTransactionObserver : NSObject
	{
		/// <summary>
		/// Transactions were added or changed state.
		/// </summary>
		public abstract void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions);

		/// <summary>
		/// Finished transactions left the queue.
		/// </summary>
		public virtual void RemovedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
		{
		}

		/// <summary>
		/// Every earlier purchase was restored.
		/// </summary>
		public virtual void RestoreCompletedTransactionsFinished(SKPaymentQueue queue)
		{
		}

		/// <summary>
		/// Restoring the earlier purchases failed.
		/// </summary>
		public virtual void RestoreCompletedTransactionsFailedWithError(SKPaymentQueue queue, NSError error)
		{
		}

		/// <summary>
		/// Downloads changed state.
		/// </summary>
		public virtual void UpdatedDownloads(SKPaymentQueue queue, SKDownload[] downloads)
		{
		}
	}
}

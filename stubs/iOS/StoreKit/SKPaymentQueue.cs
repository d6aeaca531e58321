// Stand-in of iOS's StoreKit.SKPaymentQueue (host): the App Store's payment queue. No payment completes on its own.
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// The payments the app queued and the observers that hear them, on the main thread. A payment stays
	/// purchasing: only a test completes it (<see cref="StoreKitTest.SKTestSession.BuyProduct"/>). Nothing was
	/// bought before, so a restore finds nothing; no product carries hosted content.
	/// </summary>
	public class SKPaymentQueue : NSObject
	{
		static SKPaymentQueue defaultQueue;

		readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver>();
		readonly List<SKPaymentTransaction> transactions = new List<SKPaymentTransaction>();

		SKPaymentQueue()
		{
		}

		/// <summary>
		/// The app's payment queue.
		/// </summary>
		public static SKPaymentQueue DefaultQueue
		{
			get { return defaultQueue ?? (defaultQueue = new SKPaymentQueue()); }
		}

		/// <summary>
		/// Whether the device may make payments.
		/// </summary>
		public static bool CanMakePayments
		{
			get { return true; }
		}

		/// <summary>
		/// The transactions not finished yet.
		/// </summary>
		public SKPaymentTransaction[] Transactions
		{
			get
			{
				lock (transactions)
				{
					return transactions.ToArray();
				}
			}
		}

		/// <summary>
		/// Forgets the queue, its transactions and observers (the host's reset).
		/// </summary>
		internal static void Reset()
		{
			defaultQueue = null;
		}

		/// <summary>
		/// Adds an observer of the queue.
		/// </summary>
		public void AddTransactionObserver(SKPaymentTransactionObserver observer)
		{
			lock (observers)
			{
				observers.Add(observer);
			}
		}

		/// <summary>
		/// Queues a payment: its transaction is purchasing, and stays so until the buyer completes it.
		/// </summary>
		public void AddPayment(SKPayment payment)
		{
			SKPaymentTransaction transaction = new SKPaymentTransaction(payment);
			lock (transactions)
			{
				transactions.Add(transaction);
			}
			tell(observer => observer.UpdatedTransactions(this, new[] { transaction }));
		}

		/// <summary>
		/// Restores the earlier purchases: there are none, so the restore finishes without a transaction.
		/// </summary>
		public void RestoreCompletedTransactions()
		{
			tell(observer => observer.RestoreCompletedTransactionsFinished(this));
		}

		/// <summary>
		/// Takes a transaction out of the queue; the observers hear it left. A transaction not in the queue is
		/// left alone.
		/// </summary>
		public void FinishTransaction(SKPaymentTransaction transaction)
		{
			bool removed;
			lock (transactions)
			{
				removed = transactions.Remove(transaction);
			}
			if (removed)
			{
				tell(observer => observer.RemovedTransactions(this, new[] { transaction }));
			}
		}

		/// <summary>
		/// Starts downloading hosted content: the stand-in hosts none, so each download fails.
		/// </summary>
		public void StartDownloads(SKDownload[] downloads)
		{
			foreach (SKDownload download in downloads)
			{
				download.DownloadState = SKDownloadState.Failed;
				download.Error = new NSError("The App Store hosts no content for this product.");
			}
			tell(observer => observer.UpdatedDownloads(this, downloads));
		}

		/// <summary>
		/// Stops downloading hosted content.
		/// </summary>
		public void CancelDownloads(SKDownload[] downloads)
		{
			foreach (SKDownload download in downloads)
			{
				download.DownloadState = SKDownloadState.Cancelled;
			}
			tell(observer => observer.UpdatedDownloads(this, downloads));
		}

		/// <summary>
		/// The buyer completes the purchase of the product: the payment queued for it, or else a purchase made
		/// outside the app, becomes purchased.
		/// </summary>
		internal void Complete(string productIdentifier)
		{
			SKPaymentTransaction transaction;
			lock (transactions)
			{
				transaction = transactions.FirstOrDefault(t => t.TransactionState == SKPaymentTransactionState.Purchasing && t.Payment.ProductIdentifier == productIdentifier);
				if (transaction == null)
				{
					transaction = new SKPaymentTransaction(SKPayment.CreateFrom(new SKProduct(productIdentifier)));
					transactions.Add(transaction);
				}
				transaction.Purchase();
			}
			tell(observer => observer.UpdatedTransactions(this, new[] { transaction }));
		}

		void tell(System.Action<SKPaymentTransactionObserver> news)
		{
			SKPaymentTransactionObserver[] listening;
			lock (observers)
			{
				listening = observers.ToArray();
			}
			BeginInvokeOnMainThread(() =>
			{
				foreach (SKPaymentTransactionObserver observer in listening)
				{
					news(observer);
				}
			});
		}
	}
}

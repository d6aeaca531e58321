// Stand-in of iOS's StoreKit.SKPaymentTransaction (host): a payment in the App Store's queue and how far it got.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// How far a payment got.
	/// </summary>
	public enum SKPaymentTransactionState
	{
		Purchasing,
		Purchased,
		Failed,
		Restored,
		Deferred
	}

	/// <summary>
	/// A payment in the queue: purchasing until the buyer completes it; the stand-in's products carry no hosted
	/// content, so it has no downloads.
	/// </summary>
	public class SKPaymentTransaction : NSObject
	{
		static int lastIdentifier;

		internal SKPaymentTransaction(SKPayment payment)
		{
			Payment = payment;
			TransactionIdentifier = System.Threading.Interlocked.Increment(ref lastIdentifier).ToString(System.Globalization.CultureInfo.InvariantCulture);
			TransactionState = SKPaymentTransactionState.Purchasing;
			Downloads = new SKDownload[0];
		}

		/// <summary>
		/// The payment.
		/// </summary>
		public SKPayment Payment { get; private set; }

		/// <summary>
		/// The App Store's identifier of the transaction.
		/// </summary>
		public string TransactionIdentifier { get; private set; }

		/// <summary>
		/// When the payment was completed; null before.
		/// </summary>
		public NSDate TransactionDate { get; private set; }

		/// <summary>
		/// The purchase a restored transaction restores; null otherwise.
		/// </summary>
		public SKPaymentTransaction OriginalTransaction { get; private set; }

		/// <summary>
		/// Why the payment failed; null otherwise.
		/// </summary>
		public NSError Error { get; private set; }

		/// <summary>
		/// How far the payment got.
		/// </summary>
		public SKPaymentTransactionState TransactionState { get; private set; }

		/// <summary>
		/// The product's hosted content to download.
		/// </summary>
		public SKDownload[] Downloads { get; private set; }

		/// <summary>
		/// The buyer completed the payment.
		/// </summary>
		internal void Purchase()
		{
			TransactionState = SKPaymentTransactionState.Purchased;
			TransactionDate = new NSDate(System.DateTime.UtcNow);
		}
	}
}

/*
 * Holds one App Store receipt entry: product, quantity, transaction identifiers and dates,
 * settable only inside the assembly; the expiration period is worked out from the cancellation
 * date on every read.
 */
using System;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	public class InAppPurchase
	{
		string productID;
		int quantity;
		string transactionID;
		string originalTransactionID;

		#region Exposed Properties
		public string ProductID {get{ return productID; } internal set{ productID = value; }}
		public int Quantity {get{ return quantity; } internal set{ quantity = value; }}
		public string TransactionID {get{ return transactionID; } internal set{ transactionID = value; }}
		public string OriginalTransactionID {get{ return originalTransactionID; } internal set{ originalTransactionID = value; }}
		public DateTime? PurchaseDate {get;internal set;}
		public DateTime? OriginalPurchaseDate {get;internal set;}
		public DateTime? CancellationDate {get;internal set;}

		/// <summary>
		/// Expired once the App Store cancelled (refunded) the purchase; active before.
		/// </summary>
		public InAppProductExpirationPeriod ProductExpirationPeriod
		{
			// A missing cancellation date means active; one later than the local clock stays
			// active until that moment passes.
			get { return CancellationDate.HasValue && CancellationDate.Value <= DateTime.Now ? InAppProductExpirationPeriod.Expired : InAppProductExpirationPeriod.Active; }
		}
		#endregion
	}
}

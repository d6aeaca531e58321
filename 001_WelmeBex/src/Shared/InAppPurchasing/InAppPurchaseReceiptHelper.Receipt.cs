using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using InAppReceiptVerification;
using UIKit;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The receipt's hash check and its purchases, as the receipt verifier reads them.
	/// </summary>
	public partial class InAppPurchaseReceiptHelper
	{
		/// <summary>
		/// Whether the receipt's SHA-1 hash is that of the device's identifier for vendor, the receipt's opaque
		/// value and its bundle identifier, in that order: the receipt was issued to this device.
		/// </summary>
		bool HashesMatch()
		{
			var receipt = new InAppReceiptVerifierAndParser(new AppStoreVerificationSource(), new AppleReceiptCertificate(new AppStoreVerificationSource()), new ReceiptValidator());
			if (receipt.ReceiptHash == null || receipt.ReceiptHash.Length != Sha1HashLength || receipt.OpaqueValue == null || receipt.BundleIdentifierData == null)
				return false;

			byte[] device = UIDevice.CurrentDevice.IdentifierForVendor.GetBytes();
			return SHA1.HashData(device.Concat(receipt.OpaqueValue).Concat(receipt.BundleIdentifierData).ToArray()).SequenceEqual(receipt.ReceiptHash);
		}
	}

	/// <summary>
	/// The receipt verifier's purchases, as the app's purchase records.
	/// </summary>
	internal static class InAppReceiptVerifierAndParserExtensions
	{
		/// <summary>
		/// The purchases the verified receipt lists.
		/// </summary>
		internal static List<InAppPurchase> GetPurchases(this InAppReceiptVerifierAndParser receipt)
		{
			return receipt.Purchases.Select(item => new InAppPurchase
			{
				ProductID = item.ProductIdentifier,
				Quantity = item.Quantity,
				TransactionID = item.TransactionIdentifier,
				OriginalTransactionID = item.OriginalTransactionIdentifier,
				PurchaseDate = item.PurchaseDate,
				OriginalPurchaseDate = item.OriginalPurchaseDate,
				CancellationDate = item.CancellationDate
			}).ToList();
		}
	}
}

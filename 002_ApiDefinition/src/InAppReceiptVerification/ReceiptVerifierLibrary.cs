// Stand-in of the native App Store receipt verifier library (absent here): the App Store stand-in issues no receipt, so none verifies and it lists no purchases.
using System;
using InAppReceiptVerification.Entities.Apple.Enum;

namespace InAppReceiptVerification
{
	/// <summary>
	/// Where the receipt to verify comes from.
	/// </summary>
	public interface IVerificationSource
	{
	}

	/// <summary>
	/// The certificate the receipt's signature is checked against.
	/// </summary>
	public interface IReceiptCertificate
	{
	}

	/// <summary>
	/// The checks of the receipt's contents.
	/// </summary>
	public interface IReceiptValidator
	{
	}

	/// <summary>
	/// The app's App Store receipt.
	/// </summary>
	public sealed class AppStoreVerificationSource : IVerificationSource
	{
	}

	/// <summary>
	/// Apple's root certificate, for the receipts of the source.
	/// </summary>
	public sealed class AppleReceiptCertificate : IReceiptCertificate
	{
		/// <summary>
		/// The certificate for the receipts of the source.
		/// </summary>
		public AppleReceiptCertificate(IVerificationSource source)
		{
		}
	}

	/// <summary>
	/// Checks the receipt's bundle identifier and version.
	/// </summary>
	public sealed class ReceiptValidator : IReceiptValidator
	{
	}

	public sealed partial class InAppReceiptVerifierAndParser
	{
		/// <summary>
		/// A verifier of the source's receipt, against the certificate, with the validator's checks.
		/// </summary>
		public InAppReceiptVerifierAndParser(IVerificationSource source, IReceiptCertificate certificate, IReceiptValidator validator)
		{
		}

		/// <summary>
		/// The purchases the receipt lists: none, as no receipt was issued.
		/// </summary>
		public InAppPurchaseReceiptItem[] Purchases
		{
			get { return new InAppPurchaseReceiptItem[0]; }
		}

		/// <summary>
		/// The receipt's SHA-1 hash; null without a receipt.
		/// </summary>
		public byte[] ReceiptHash
		{
			get { return null; }
		}

		/// <summary>
		/// The receipt's opaque value, hashed with the device and bundle identifiers; null without a receipt.
		/// </summary>
		public byte[] OpaqueValue
		{
			get { return null; }
		}

		/// <summary>
		/// The bundle identifier as the receipt encodes it; null without a receipt.
		/// </summary>
		public byte[] BundleIdentifierData
		{
			get { return null; }
		}

		/// <summary>
		/// Verifies the receipt on the device: without one, the check ends before the receipt exists (Unknown).
		/// </summary>
		public InAppPurchaseReceiptStatus LocalReceiptVerification()
		{
			return InAppPurchaseReceiptStatus.Unknown;
		}
	}

	public sealed partial class InAppPurchaseReceiptItem
	{
		InAppPurchaseReceiptItem()
		{
		}

		/// <summary>
		/// The product bought.
		/// </summary>
		public string ProductIdentifier { get; private set; }

		/// <summary>
		/// How many were bought.
		/// </summary>
		public int Quantity { get; private set; }

		/// <summary>
		/// The purchase's transaction.
		/// </summary>
		public string TransactionIdentifier { get; private set; }

		/// <summary>
		/// The transaction a restored purchase restores.
		/// </summary>
		public string OriginalTransactionIdentifier { get; private set; }

		/// <summary>
		/// When it was bought.
		/// </summary>
		public DateTime? PurchaseDate { get; private set; }

		/// <summary>
		/// When it was first bought.
		/// </summary>
		public DateTime? OriginalPurchaseDate { get; private set; }

		/// <summary>
		/// When the App Store took it back, if it did.
		/// </summary>
		public DateTime? CancellationDate { get; private set; }
	}
}

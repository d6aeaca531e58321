using System;
using Linq2Plist;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities;
using DeviceHelpers;
using StoreKit;
using Foundation;
using System.Security.Cryptography.X509Certificates;

namespace WelmeBex.Shared.InAppPurchasing
{
	public interface IReceiptVerifier
	{
		void VerifyReceipt();
	}

    /// <summary>
    /// Checks a receipt passes through, in the order listed; Sha1HashValid is the last.
    /// </summary>
    public enum InAppPurchaseReceiptStatus
    {
        Unknown,
        ReceiptExists,
        SignatureValid,
        BundleIdentifierValid,
        BundleVersionValid,
        Sha1HashValid
    }

    /// <summary>
    /// The comments give each member's numeric value; keep that order if values are stored or
    /// compared as numbers.
    /// </summary>
    public enum NetworkStatus
    {
        NotReachable,                   // 0
        ReachableViaCarrierDataNetwork, // 1
        ReachableViaWiFiNetwork         // 2
    }

    public class ReceiptRequestFailedEventArgs : EventArgs
    {
        public NSError Error { get; private set; }

        public ReceiptRequestFailedEventArgs(NSError error)
        {
            this.Error = error;
        }
    }
}

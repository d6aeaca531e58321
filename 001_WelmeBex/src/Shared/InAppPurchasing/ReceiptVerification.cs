/*
 * Declares the receipt verifier contract, a three-state network reachability enum, and the event
 * data that carries the NSError of a failed receipt request.
 */
using System;
using System.Collections.Generic;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities;
using StoreKit;
using Foundation;
using System.Security.Cryptography.X509Certificates;

namespace WelmeBex.Shared.InAppPurchasing
{
	public interface IReceiptVerifier
	{
		void VerifyReceipt();

		/// <summary>
		/// The purchases the verified receipt lists; none when it is not verified.
		/// </summary>
		List<InAppPurchase> ReceiptPurchases { get; }
	}

    public enum NetworkStatus
    {
        NotReachable,                   // 0
        ReachableViaCarrierDataNetwork, // 1
        ReachableViaWiFiNetwork         // 2
    }

    public class ReceiptRequestFailedEventArgs : EventArgs
    {
        public NSError Error { get; private set; }

        /// <summary>
        /// Stores the error as given; the Error setter is private, so the value is fixed after
        /// construction.
        /// </summary>
        public ReceiptRequestFailedEventArgs(NSError error)
        {
            this.Error = error;
        }
    }
}

/*
 * Tracks whether the app's local receipt verifies and which purchases it holds. VerifyReceipt runs
 * local verification with an App Store source, certificate and validator, treats Valid as
 * Verified, loads the parsed purchases and raises ReceiptVerified. ReceiptPurchases and
 * IsReceiptValid expose results only while the status is Verified and HashesMatch holds; otherwise
 * purchases come back as an empty list. RefreshReceipt asks StoreKit for a new receipt with this
 * object as delegate and reports through ReceiptRequestFinished or ReceiptRequestFailed; it does
 * not verify, so VerifyReceipt must be called again afterward. Instance is whichever helper was
 * constructed last.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;
using StoreKit;
using System.Linq;
using System.Security.Cryptography;
using InAppReceiptVerification;
using InAppReceiptVerification.Entities.Apple.Enum;

namespace WelmeBex.Shared.InAppPurchasing
{
	public partial class InAppPurchaseReceiptHelper : SKRequestDelegate, IReceiptVerifier
	{
		const int Sha1HashLength = 20;
		public static readonly string BundleIdentifier;

		protected SKReceiptRefreshRequest receiptRefreshRequest;

		static InAppPurchaseReceiptHelper instance;

        private InAppPurchaseReceiptStatus receiptStatus = InAppPurchaseReceiptStatus.NotInitialized;

        /// <summary>
        /// Keeps the last verified purchase list even after a later verification fails;
        /// ReceiptPurchases hides it whenever the status is not Verified.
        /// </summary>
        protected List<InAppPurchase> allReceiptPurchases;

        public static InAppPurchaseReceiptHelper Instance
        {
            get { return instance; }
        }

        public bool IsReceiptValid =>
            (ReceiptStatus == InAppPurchaseReceiptStatus.Verified && HashesMatch());

        public InAppPurchaseReceiptStatus ReceiptStatus
        {
            get
            {
                return receiptStatus;
            }
            protected set
            {
                receiptStatus = value;
            }
        }

        /// <summary>
        /// Expired purchases are dropped, and each call returns a new list, empty unless verified
        /// with matching hashes.
        /// </summary>
        public List<InAppPurchase> ReceiptPurchases =>
            (ReceiptStatus == InAppPurchaseReceiptStatus.Verified && HashesMatch())
            ? allReceiptPurchases.Where(foundPurchase => foundPurchase.ProductExpirationPeriod != InAppProductExpirationPeriod.Expired).ToList()
            : new List<InAppPurchase>();
        	
		/// <summary>
		/// The app's receipt helper (<see cref="Instance"/>) is the one made last.
		/// </summary>
		internal InAppPurchaseReceiptHelper()
		{
			allReceiptPurchases = new List<InAppPurchase>();
			instance = this;
		}

		public void VerifyReceipt()
		{
			// A local that shadows the field, so the status is published only after purchases are
			// loaded.
			InAppPurchaseReceiptStatus receiptStatus;
			
            IVerificationSource verificationSource = new AppStoreVerificationSource();
			IReceiptCertificate certificate = new AppleReceiptCertificate(verificationSource);
            IReceiptValidator validator = new ReceiptValidator();
			var inAppReceiverVerifierAndParser = new InAppReceiptVerifierAndParser(verificationSource, certificate, validator);
			receiptStatus = inAppReceiverVerifierAndParser.LocalReceiptVerification();
			
			// Valid and Verified are treated alike, and both lead to loading purchases.
			if (receiptStatus == InAppPurchaseReceiptStatus.Valid)
				receiptStatus = InAppPurchaseReceiptStatus.Verified;

			if (receiptStatus == InAppPurchaseReceiptStatus.Verified)
			{
				retrieveInAppPurchasesFromParser(inAppReceiverVerifierAndParser);
			}

			this.ReceiptStatus = receiptStatus;
			
			if (ReceiptStatus == InAppPurchaseReceiptStatus.Verified)
				OnReceiptVerified(EventArgs.Empty);
		}

		void retrieveInAppPurchasesFromParser(InAppReceiptVerifierAndParser inAppReceiverVerifierAndParser)
		{
			allReceiptPurchases = inAppReceiverVerifierAndParser.GetPurchases();
		}

		// Use this method to request (sandbox) purchase receipts again from app store.  Typically need to do this before
		// verification in cases even where there is a receipt (No receipt to restore, receipt verification failure.)
		public void RefreshReceipt()
		{
			// Each call replaces the stored request, and the response arrives in RequestFinished
			// or RequestFailed below.
			receiptRefreshRequest = new SKReceiptRefreshRequest();
			receiptRefreshRequest.Delegate = this;
			receiptRefreshRequest.Start();
		}

		// SKRequestDelegate delegate

		public override void RequestFailed(SKRequest request, NSError error)
		{
            OnReceiptRequestFailed(
                new ReceiptRequestFailedEventArgs(error));
        }


		public override void RequestFinished(SKRequest request)
		{
			OnReceiptRequestFinished(EventArgs.Empty);
		}

		// Events

		public event EventHandler ReceiptRequestFinished;
		/// <summary>
		/// The delegate is copied before the null check so an unsubscribe in between cannot leave a
		/// null handler.
		/// </summary>
		protected void OnReceiptRequestFinished(EventArgs e)
		{
			var handler = ReceiptRequestFinished;
			
			if (handler != null)
				handler(this, e);
		}

		public event EventHandler<ReceiptRequestFailedEventArgs> ReceiptRequestFailed;
		protected void OnReceiptRequestFailed(ReceiptRequestFailedEventArgs e)
		{
			var handler = ReceiptRequestFailed;
			
			if (handler != null)
				handler(this, e);
		}

		public event EventHandler ReceiptVerified;
		protected void OnReceiptVerified(EventArgs e)
		{
			var handler = ReceiptVerified;

			if (handler != null)
					handler(this, e);
		}
	}
}

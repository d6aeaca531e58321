/*
 * Carries data for in-app purchase events. An internal interface lists the callbacks a transaction
 * handler answers for StoreKit payment transactions, downloads and restores. A set of EventArgs
 * classes hold each event's product identifier, product, transactions, download info, inventory or
 * error, mostly fixed by private setters. Two classes derive values when built: the
 * waiting-on-content args make a product from the transaction's identifier and total its download
 * sizes into a megabyte string, and the failed-or-canceled args treat a missing exception as a
 * user cancel.
 */
using System;
using System.Collections.Generic;
using SQLite;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Shared.InAppPurchasing
{
    /// <summary>
    /// Implementations receive each StoreKit transaction state, download progress, and the outcome
    /// of restoring completed transactions.
    /// </summary>
    internal interface IInAppPurchaseTransactionHandler
    {
        void OnTransactionWaitingOnContent(global::StoreKit.SKPaymentTransaction transaction, bool isOnCellular);

        void OnTransactionCompleted(global::StoreKit.SKPaymentTransaction transaction);

        /// <summary>
        /// Finishes a transaction that has no content to download.
        /// </summary>
        void CompleteTransactionWithoutDownload(global::StoreKit.SKPaymentTransaction transaction);

        void OnTransactionFailed(global::StoreKit.SKPaymentTransaction transaction);

        void OnTransactionDeferred(global::StoreKit.SKPaymentTransaction transaction);

        void OnSaveDownload(InAppDownload download);

        void OnDownloadUpdated(InAppDownload download);

        void OnUnableToDownloadContent(string productIdentifier);

        void OnRestoreCompletedTransactionsFailedWithError(Foundation.NSError error);

        void OnRestoredCompletedTransactionsFinishedSuccessfully();

        void OnRemovedTransactions(global::StoreKit.SKPaymentTransaction[] transactions);
    }

    /// <summary>
    /// Base for args keyed by a product identifier; the waiting-on-content args derive from it.
    /// </summary>
    public class InAppPurchaseProductIdentifierEventArgs : EventArgs
    {
        /// <summary>
        /// The getter is internal, so code outside the assembly cannot read it even though the
        /// class is public.
        /// </summary>
        internal string ProductIdentifier { get; private set; }

        internal InAppPurchaseProductIdentifierEventArgs(string productIdentifier)
        {
            this.ProductIdentifier = productIdentifier;
        }
    }

    internal class InAppPurchaseDownloadEventArgs : EventArgs
    {
        internal IDownloadInfo DownloadInfo { get; set; }

        internal InAppPurchaseDownloadEventArgs(IDownloadInfo downloadInfo)
        {
            this.DownloadInfo = downloadInfo;
        }
    }

    /// <summary>
    /// Serves both failed purchases and user cancels, with WasUserCanceled telling which. With the
    /// exception-taking constructors, a null exception means a cancel: the message is null but the
    /// title is still "Purchase Failed".
    /// </summary>
    internal class InAppPurchaseFailedOrUserCanceledEventArgs : EventArgs
    {
        internal bool WasUserCanceled { get; set; }
        internal string ProductIdentifier { get; private set; }
        internal string ErrorTitle { get; private set; }
        internal string ErrorMessage { get; private set; }

        /// <summary>
        /// Only the product is known; title and message stay null and the cancel flag stays false.
        /// </summary>
        internal InAppPurchaseFailedOrUserCanceledEventArgs(string productIdentifier)
        {
            this.ProductIdentifier = productIdentifier;
        }

        internal InAppPurchaseFailedOrUserCanceledEventArgs(string productIdentifier, string errorTitle, string errorMessage, bool wasUserCanceled)
        {
            this.ProductIdentifier = productIdentifier;
            this.ErrorTitle = errorTitle;
            this.ErrorMessage = errorMessage;
            this.WasUserCanceled = wasUserCanceled;
        }

        /// <summary>
        /// A purchase that could not start: the error's message, no product.
        /// </summary>
        internal InAppPurchaseFailedOrUserCanceledEventArgs(Exception error)
            : this(null, error)
        {
        }

        /// <summary>
        /// The product's purchase failed with the error; without one, the user cancelled it.
        /// </summary>
        internal InAppPurchaseFailedOrUserCanceledEventArgs(string productIdentifier, Exception error)
            : this(productIdentifier, "Purchase Failed", error == null ? null : error.Message, error == null)
        {
        }
    }

    public class InAppPurchaseQueryInventoryEventArgs : EventArgs
    {
        internal List<InAppProductCategory> ProductCategories { get; set; }
        internal List<string> InvalidProductsIdentifiers { get; set; }

        internal InAppPurchaseQueryInventoryEventArgs(List<InAppProductCategory> productCategories, List<string> invalidProductIdentifiers)
        {
            this.ProductCategories = productCategories;
            this.InvalidProductsIdentifiers = invalidProductIdentifiers;
        }
    }

    /// <summary>
    /// Extends the product-identifier args, passing the transaction's identifier to the base.
    /// </summary>
    internal class InAppPurchaseWaitingOnContentEventArgs : InAppPurchaseProductIdentifierEventArgs
    {
        public bool IsOnCellular { get; private set; }
        public InAppProduct Product { get; private set; }
        public global::StoreKit.SKPaymentTransaction Transaction { get; private set; }
        public string FormattedDownloadSize { get; private set; }

        /// <summary>
        /// The transaction is dereferenced for its payment's identifier, so it must be non-null;
        /// the same identifier seeds a new product.
        /// </summary>
        internal InAppPurchaseWaitingOnContentEventArgs(global::StoreKit.SKPaymentTransaction transaction, bool isOnCellular)
            : base(transaction.Payment.ProductIdentifier)
        {
            this.Transaction = transaction;
            this.IsOnCellular = isOnCellular;
            this.Product = new InAppProduct(transaction.Payment.ProductIdentifier);

            // Computed once here; with a private setter, FormattedDownloadSize does not change
            // afterwards.
            setFormattedDownloadSizeFromTransaction();
        }

        void setFormattedDownloadSizeFromTransaction()
        {
            // Sums ContentLength over every download; with no downloads the total stays 0 and the
            // text is "0.0 MB".
            long totalBytes = 0;

            if (this.Transaction != null && this.Transaction.Downloads != null)
            {
                foreach (var download in this.Transaction.Downloads)
                {
                    totalBytes += download.ContentLength;
                }
            }

            // Bytes are divided by 1,048,576 and shown with one decimal: 5,242,880 bytes give "5.0
            // MB" and 1,572,864 give "1.5 MB". No format provider is passed, so the current
            // culture picks the decimal separator.
            this.FormattedDownloadSize = string.Format("{0:0.0} MB", totalBytes / (1024.0 * 1024.0));
        }
    }

    public class InAppPurchaseTransactionsEventArgs : EventArgs
    {
        public global::StoreKit.SKPaymentTransaction[] Transactions { get; private set; }

        public InAppPurchaseTransactionsEventArgs(global::StoreKit.SKPaymentTransaction[] transactions)
        {
            this.Transactions = transactions;
        }
    }

    /// <summary>
    /// Wraps a product; the identifier-only constructor builds a new product from the identifier.
    /// </summary>
    internal class InAppPurchaseProductEventArgs : EventArgs
    {
        internal InAppProduct Product { get; private set; }

        internal InAppPurchaseProductEventArgs(InAppProduct product)
        {
            this.Product = product;
        }

        /// <summary>
        /// The product with the identifier (the identifier only).
        /// </summary>
        internal InAppPurchaseProductEventArgs(string productIdentifier)
            : this(new InAppProduct(productIdentifier))
        {
        }

        internal string ProductIdentifier
        {
            // Read through Product, so the product given to the constructor must be non-null.
            get { return this.Product.ProductIdentifier; }
        }
    }

    internal class InAppPurchaseProductErrorEventArgs : EventArgs
    {
        internal InAppProduct Product { get; private set; }
        internal string ErrorMessage { get; private set; }

        internal InAppPurchaseProductErrorEventArgs(InAppProduct product, string errorMessage)
        {
            this.Product = product;
            this.ErrorMessage = errorMessage;
        }

        internal string ProductIdentifier
        {
            get { return this.Product.ProductIdentifier; }
        }

        /// <summary>
        /// The error, as an exception with its message.
        /// </summary>
        internal Exception Error
        {
            // A new exception is built on each read, carrying ErrorMessage.
            get { return new InAppPurchaseException(this.ErrorMessage); }
        }
    }

    public class InAppPurchaseErrorEventArgs : EventArgs
    {
        public string ErrorDescription { get; private set; }
        public string ErrorReason { get; private set; }
        public string RecoverySuggestion { get; private set; }
        public bool WasUserCanceled { get; private set; }

        /// <summary>
        /// Describes a failure; WasUserCanceled stays false.
        /// </summary>
        public InAppPurchaseErrorEventArgs(string errorDescription, string errorReason, string recoverySuggestion)
        {
            this.ErrorDescription = errorDescription;
            this.ErrorReason = errorReason;
            this.RecoverySuggestion = recoverySuggestion;
        }

        /// <summary>
        /// Only the cancel flag is set; description, reason and suggestion stay null.
        /// </summary>
        public InAppPurchaseErrorEventArgs(bool wasUserCanceled)
        {
            this.WasUserCanceled = wasUserCanceled;
        }

        /// <summary>
        /// The error's message as its description.
        /// </summary>
        public InAppPurchaseErrorEventArgs(Exception error)
            : this(error.Message, error.InnerException == null ? null : error.InnerException.Message, null)
        {
        }
    }
}

/*
 * Carries the details of an in-app content download for code that works with IDownloadInfo. The
 * public constructor records only the store's SKDownload and leaves every other getter at its
 * default. The protected one records a product identifier, state, percentage and byte counts
 * without an SKDownload.
 */
using System;
using System.Collections.Generic;
using Foundation;
using WelmeBex.Shared.InAppPurchasing;
using StoreKit;

namespace WelmeBex.Shared.InAppPurchasing
{
    public class InAppDownload : IDownloadInfo
    {
        public long BytesReceived { get; }
        public long TotalBytesToReceive { get; }
        public SKDownload Download
        {
            get => download;
            private set => download = value;
        }
        public SKDownloadState DownloadState { get; }
        public SKPaymentTransaction Transaction { get; }
        protected float Progress { get; }
        public bool SupportsPause { get; }
        public float DownloadPercentage { get; }
        public string ErrorMessage
        {
            get => this.errorMessage;
            set => this.errorMessage = value;
        }
        /// <summary>
        /// State and ErrorMessage are the only values that can be set after construction.
        /// </summary>
        public DownloadState State { get; set; }
        public List<string> ProductIdentifiers { get; }
        /// <summary>
        /// Returns the first identifier, or null when the list was never set, as is the case after
        /// the public constructor.
        /// </summary>
        public string ProductIdentifier => ProductIdentifiers == null ? null : ProductIdentifiers[0];
        public NSUrl ContentUrl { get; }
        public string DownloadContentVersion { get; }
        public string FormattedDownloadStatusString { get; }

        private SKDownload download;
        private string errorMessage;

        public InAppDownload(SKDownload download)
        {
            Download = download;
        }

        /// <summary>
        /// A download of the product's content as far as it got.
        /// </summary>
        protected InAppDownload(string productIdentifier, DownloadState state, float downloadPercentage, long bytesReceived, long totalBytesToReceive)
        {
            // The identifier is wrapped in a one-element list so that ProductIdentifier can read
            // index 0.
            ProductIdentifiers = new List<string> { productIdentifier };
            State = state;
            DownloadPercentage = downloadPercentage;
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public void StopDownload()
        {
        }
    }
}

namespace WelmeBex.Shared.InAppPurchasing
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml.Serialization;

    using WelmeBex.Resources.General;

    using StoreKit;

    #endregion Using Directives


    #region Obfuscation

    [Obfuscation(Exclude=false)]

    #endregion Obfuscation

    #region De Facto Enumerations

    public enum DownloadState {
        /// <summary>
        /// Waiting is the first member and the default state.
        /// </summary>
        Waiting,
        Active,
        Paused,
        Completed,
        Failed,
        /// <summary>
        /// A stop has been requested but is not yet finished. Canceled follows once it is.
        /// </summary>
        CancelStarted,
        Canceled
    }

    #endregion De Facto Enumerations

    #region Custom Delegates

    internal interface IAddOnDownloader {
        /// <summary>
        /// Starts fetching the feature into localFileDirectory. The progress and completion
        /// callbacks are keyed by a string, and the returned Action is handed back to the caller.
        /// </summary>
        Action DownloadFeature(string featureIdentifier, string localFileDirectory, Action<string, int, Int64, Int64> progressPercentageUpdater, Action<string, Exception> downloadComplete);

        /// <summary>
        /// Starts fetching the version of the add-on's content; the callback hears it start, progress, and
        /// complete or fail.
        /// </summary>
        void DownloadAddOn(string productIdentifier, Action<ProgressHandle> progressUpdated, string contentVersion);
    }

    /// <summary>
    /// Used to map file names to product identifiers
    /// </summary>
    internal interface IHoldProductCategories {
        /// <summary>
        /// Used to match a downloaded file to the product identifier of its category.
        /// </summary>
        List<InAppProductIdentifierCategory> ProductCategories { get; set; }
    }


    public interface IDownloadInfo {
        /// <summary>
        /// BytesReceived and TotalBytesToReceive are 64-bit, so files over 2 GB do not overflow.
        /// </summary>
        Int64 BytesReceived { get; }
        Int64 TotalBytesToReceive { get; }
        string ErrorMessage { get; }
        /// <summary>
        /// Callers should check this before offering a pause.
        /// </summary>
        bool SupportsPause { get; }
        DownloadState State { get; set; }
        /// <summary>
        /// A single download can serve more than one product, so this is a list.
        /// </summary>
        List<string> ProductIdentifiers { get; }
        /// <summary>
        /// The first product the download serves.
        /// </summary>
        string ProductIdentifier { get; }
        string FormattedDownloadStatusString { get; }
        float DownloadPercentage { get; }

        void StopDownload();
    }


    internal interface IHandleDownloadUpdates {
        /// <summary>
        /// Called once when a download starts. OnDownloadUpdated is then called for later progress.
        /// </summary>
        void OnDownloadStarted(IDownloadInfo downloadInfo);
        void OnDownloadUpdated(IDownloadInfo downloadInfo);
    }

    public interface IDownloadManager {
        /// <summary>
        /// Every call takes a product identifier, so each product has at most one download
        /// controlled through this interface.
        /// </summary>
        void StartDownload(string productIdentifier);
        void ResumeDownload(string productIdentifier);
        void PauseDownload(string productIdentifier);
        void StopDownload(string productIdentifier);
        /// <summary>
        /// The product's download under way; null when there is none.
        /// </summary>
        IDownloadInfo GetInfoForIdentifier(string productIdentifier);
    }

    #endregion Custom Delegates
}

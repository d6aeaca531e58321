using System;
using StoreKit;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// A download of a product's content from the App Store, as far as it got, with where its content is and the
	/// payment it belongs to.
	/// </summary>
	public class InAppPurchaseDownload : InAppDownload
	{
		internal InAppPurchaseDownload(CrossPlatformInAppDownload download, InAppDownloadContent content)
			: base(download.ContentIdentifier, stateOf(download.ContentState), download.Progress, download.BytesDownloaded, download.ContentLength)
		{
			Content = content;
		}

		/// <summary>
		/// Where the content is.
		/// </summary>
		internal InAppDownloadContent Content { get; private set; }

		/// <summary>
		/// The payment the content belongs to.
		/// </summary>
		internal InAppPurchasePayment Payment { get; private set; }

		/// <summary>
		/// Why the download failed; null when it did not.
		/// </summary>
		internal InAppPurchaseDownloadException DownloadError { get; set; }

		internal void AssociatePayment(InAppPurchasePayment payment)
		{
			Payment = payment;
		}

		static InAppPurchasing.DownloadState stateOf(SKDownloadState state)
		{
			switch (state)
			{
				case SKDownloadState.Active:
					return InAppPurchasing.DownloadState.Active;
				case SKDownloadState.Paused:
					return InAppPurchasing.DownloadState.Paused;
				case SKDownloadState.Finished:
					return InAppPurchasing.DownloadState.Completed;
				case SKDownloadState.Failed:
					return InAppPurchasing.DownloadState.Failed;
				case SKDownloadState.Cancelled:
					return InAppPurchasing.DownloadState.Canceled;
				default:
					return InAppPurchasing.DownloadState.Waiting;
			}
		}
	}

	/// <summary>
	/// How a download is made.
	/// </summary>
	internal enum InAppDownloadOptions
	{
		None
	}

	/// <summary>
	/// What is at a download's content path.
	/// </summary>
	internal enum InAppDownloadContentPathType
	{
		None,
		File,
		Directory
	}

	/// <summary>
	/// A download of content as every platform's store reports it.
	/// </summary>
	internal class CrossPlatformInAppDownload
	{
		internal CrossPlatformInAppDownload(string contentIdentifier, string transactionIdentifier, string originalTransactionIdentifier, InAppDownloadOptions options, SKDownloadState contentState, int progress, long timeRemaining, long contentLength, long bytesDownloaded)
		{
			ContentIdentifier = contentIdentifier;
			TransactionIdentifier = transactionIdentifier;
			OriginalTransactionIdentifier = originalTransactionIdentifier;
			Options = options;
			ContentState = contentState;
			Progress = progress;
			TimeRemaining = timeRemaining;
			ContentLength = contentLength;
			BytesDownloaded = bytesDownloaded;
		}

		internal string ContentIdentifier { get; private set; }
		internal string TransactionIdentifier { get; private set; }
		internal string OriginalTransactionIdentifier { get; private set; }
		internal InAppDownloadOptions Options { get; private set; }
		internal SKDownloadState ContentState { get; private set; }
		internal int Progress { get; private set; }
		internal long TimeRemaining { get; private set; }
		internal long ContentLength { get; private set; }
		internal long BytesDownloaded { get; private set; }
	}

	/// <summary>
	/// The content a download brought.
	/// </summary>
	internal class InAppDownloadContent
	{
		internal InAppDownloadContent(CrossPlatformInAppDownloadResponse response)
		{
			Response = response;
		}

		internal CrossPlatformInAppDownloadResponse Response { get; private set; }
	}

	/// <summary>
	/// The answer to a download: the HTTP response, the file and what the content is.
	/// </summary>
	internal class CrossPlatformInAppDownloadResponse
	{
		internal CrossPlatformInAppDownloadResponse(CrossPlatformHttpResponseMessage message, string file, InAppDownloadResponseContentMetaData metaData)
		{
			Message = message;
			File = file;
			MetaData = metaData;
		}

		internal CrossPlatformHttpResponseMessage Message { get; private set; }
		internal string File { get; private set; }
		internal InAppDownloadResponseContentMetaData MetaData { get; private set; }
	}

	/// <summary>
	/// An HTTP response's status line.
	/// </summary>
	internal class CrossPlatformHttpResponseMessage
	{
		internal CrossPlatformHttpResponseMessage(int statusCode, string reasonPhrase, Version version)
		{
			StatusCode = statusCode;
			ReasonPhrase = reasonPhrase;
			Version = version;
		}

		internal int StatusCode { get; private set; }
		internal string ReasonPhrase { get; private set; }
		internal Version Version { get; private set; }
	}

	/// <summary>
	/// What a download's content is and where it is.
	/// </summary>
	internal class InAppDownloadResponseContentMetaData
	{
		internal InAppDownloadResponseContentMetaData(string contentUrl, string contentIdentifier, string contentVersion, int contentLength, string contentPath, InAppDownloadContentPathType contentPathType)
		{
			ContentUrl = contentUrl;
			ContentIdentifier = contentIdentifier;
			ContentVersion = contentVersion;
			ContentLength = contentLength;
			ContentPath = contentPath;
			ContentPathType = contentPathType;
		}

		internal string ContentUrl { get; private set; }
		internal string ContentIdentifier { get; private set; }
		internal string ContentVersion { get; private set; }
		internal int ContentLength { get; private set; }
		internal string ContentPath { get; private set; }
		internal InAppDownloadContentPathType ContentPathType { get; private set; }
	}

	/// <summary>
	/// The payment a download belongs to.
	/// </summary>
	internal class InAppPurchasePayment
	{
		internal InAppPurchasePayment(string productIdentifier, string applicationUsername)
		{
			ProductIdentifier = productIdentifier;
			ApplicationUsername = applicationUsername;
		}

		internal string ProductIdentifier { get; private set; }
		internal string ApplicationUsername { get; private set; }
	}
}

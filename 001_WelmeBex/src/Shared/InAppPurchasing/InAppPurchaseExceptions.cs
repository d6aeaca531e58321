using System;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// An in-app purchase that cannot be done.
	/// </summary>
	internal class InAppPurchaseException : Exception
	{
		internal InAppPurchaseException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// What went wrong with a product's content.
	/// </summary>
	internal enum InAppPurchaseProductHelperErrorCode
	{
		/// <summary>
		/// The content could not be downloaded.
		/// </summary>
		UnableToDownloadContent,

		/// <summary>
		/// The downloaded content could not be kept.
		/// </summary>
		UnableToSaveDownloadedContent
	}

	/// <summary>
	/// A product's content that could not be downloaded or kept.
	/// </summary>
	internal class InAppProductHelperException : Exception
	{
		internal InAppProductHelperException(string message)
			: base(message)
		{
			ErrorCode = InAppPurchaseProductHelperErrorCode.UnableToDownloadContent;
		}

		internal InAppProductHelperException(Exception error, InAppPurchaseProductHelperErrorCode errorCode)
			: base(error.Message, error)
		{
			ErrorCode = errorCode;
		}

		/// <summary>
		/// What went wrong.
		/// </summary>
		internal InAppPurchaseProductHelperErrorCode ErrorCode { get; private set; }
	}

	/// <summary>
	/// A download of App Store content that failed.
	/// </summary>
	internal class InAppPurchaseDownloadException : Exception
	{
		internal InAppPurchaseDownloadException(string description, string recoverySuggestion, bool downloadFailed)
			: base(description)
		{
			RecoverySuggestion = recoverySuggestion;
			DownloadFailed = downloadFailed;
		}

		/// <summary>
		/// What the user may do about it.
		/// </summary>
		internal string RecoverySuggestion { get; private set; }

		/// <summary>
		/// Whether the download failed (rather than stopped).
		/// </summary>
		internal bool DownloadFailed { get; private set; }
	}

	/// <summary>
	/// The errors the platform reports, as exceptions.
	/// </summary>
	internal static class NativeError
	{
		/// <summary>
		/// The error as an exception with its description.
		/// </summary>
		internal static Exception ConvertToException(NSError error)
		{
			return new InAppPurchaseException(error.LocalizedDescription);
		}
	}

	/// <summary>
	/// The texts of the in-app purchases' errors.
	/// </summary>
	internal static class InAppPurchaseResources
	{
		internal const string NeedInternetConnectionError = "You need an internet connection to restore your purchases.";
	}
}

// Stand-in of iOS's StoreKit.SKDownload (host): hosted content of a purchase. The stand-in hosts none.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// How far a download got.
	/// </summary>
	public enum SKDownloadState
	{
		Waiting,
		Active,
		Paused,
		Finished,
		Failed,
		Cancelled
	}

	/// <summary>
	/// The hosted content of a purchase; the stand-in's products carry none, so no transaction has one.
	/// </summary>
	public class SKDownload : NSObject
	{
		SKDownload()
		{
		}

		/// <summary>
		/// The content's identifier.
		/// </summary>
		public string ContentIdentifier { get; private set; }

		/// <summary>
		/// The content's version.
		/// </summary>
		public string ContentVersion { get; private set; }

		/// <summary>
		/// The content's size in bytes.
		/// </summary>
		public long ContentLength { get; private set; }

		/// <summary>
		/// The bytes downloaded so far.
		/// </summary>
		public long BytesDownloaded { get; private set; }

		/// <summary>
		/// Where the downloaded content is.
		/// </summary>
		public NSUrl ContentUrl { get; private set; }

		/// <summary>
		/// How far the download got.
		/// </summary>
		public SKDownloadState DownloadState { get; internal set; }

		/// <summary>
		/// How far the download got (the older name).
		/// </summary>
		public SKDownloadState State
		{
			get { return DownloadState; }
		}

		/// <summary>
		/// Why the download failed.
		/// </summary>
		public NSError Error { get; internal set; }

		/// <summary>
		/// The share downloaded, from 0 to 1.
		/// </summary>
		public float Progress { get; private set; }

		/// <summary>
		/// The seconds left.
		/// </summary>
		public double TimeRemaining { get; private set; }

		/// <summary>
		/// The purchase the content belongs to.
		/// </summary>
		public SKPaymentTransaction Transaction { get; private set; }
	}
}

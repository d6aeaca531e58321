using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Shared base for downloads that are reported through IDownloadInfo.
	/// </summary>
	abstract class Download : IDownloadInfo
	{
		/// <summary>
		/// Subclasses may assign this. It is null until one does, so check it before invoking.
		/// </summary>
		protected Action CancelDownloadAction;

		IStatusLog statusLog;
		protected IHandleDownloadUpdates DownloadUpdatesHandler;
		protected DownloadProgress Progress;

		List<string> productIdentifiers;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Download(IStatusLog statusLog, List<string> productIdentifiers, IHandleDownloadUpdates downloadUpdatesHandler)
		{
			this.statusLog = statusLog;
			this.productIdentifiers = productIdentifiers;
			this.DownloadUpdatesHandler = downloadUpdatesHandler;
			this.Progress = new DownloadProgress();
		}

		/// <summary>
		/// Follows the download's progress.
		/// </summary>
		public long BytesReceived { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }
		
		public long TotalBytesToReceive { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }
		
		/// <summary>
		/// Stores the caller's list reference, so later changes to that list are seen here.
		/// </summary>
		public List<string> ProductIdentifiers { get { return productIdentifiers; } [MethodImpl(MethodImplOptions.NoInlining)] set { productIdentifiers = value; } }

		public string ProductIdentifier
		{
			get { return productIdentifiers.FirstOrDefault(); }
		}
		
		DownloadState state;
		
		/// <summary>
		/// Anyone may read and change the state (a download found twice is set Failed).
		/// </summary>
		public DownloadState State { get { return state; } [MethodImpl(MethodImplOptions.NoInlining)] set { state = value; } }
		
		public float DownloadPercentage { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }
		
		/// <summary>
		/// A download from the content service cannot pause: it is stopped and started again.
		/// </summary>
		public bool SupportsPause { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		string errorMessage;
		
		public string ErrorMessage { get { return errorMessage; } [MethodImpl(MethodImplOptions.NoInlining)] set { errorMessage = value; } }
		
		public string FormattedDownloadStatusString { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }

		/// <summary>
		/// Stops the download; it reports Canceled once it stopped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopDownload()
		{
			if (CancelDownloadAction == null)
				return;
			State = DownloadState.CancelStarted;
			CancelDownloadAction();
		}

		/// <summary>
		/// Byte counts are long so sizes above int's 2,147,483,647 bytes fit. The percentage is an
		/// int, while DownloadPercentage is a float.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HandleDownloadProgressUpdated(string featureIdentifier, int percentage, long bytesReceived, long totalBytesToReceive)
		{
			Progress = new DownloadProgress(percentage, bytesReceived, totalBytesToReceive);
			BytesReceived = bytesReceived;
			TotalBytesToReceive = totalBytesToReceive;
			DownloadPercentage = percentage;
			if (State != DownloadState.CancelStarted)
				State = DownloadState.Active;
			UpdateDownloadState();
		}

		/// <summary>
		/// The download ended: completed without an exception, else canceled when stopped, else failed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HandleDownloadCompleted(string featureIdentifier, Exception exception)
		{
			if (exception == null)
				State = DownloadState.Completed;
			else
			{
				State = State == DownloadState.CancelStarted ? DownloadState.Canceled : DownloadState.Failed;
				ErrorMessage = exception.Message;
				statusLog.Info("Download of " + featureIdentifier + " ended: " + exception.Message);
			}
			UpdateDownloadState();
		}

		/// <summary>
		/// Describes the state and tells the handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateDownloadState()
		{
			switch (State)
			{
				case DownloadState.Active:
					FormattedDownloadStatusString = Progress.FormattedBytesReceived + " of " + Progress.FormattedTotalBytesToReceive;
					break;
				case DownloadState.Failed:
					FormattedDownloadStatusString = "Download failed: " + ErrorMessage;
					break;
				default:
					FormattedDownloadStatusString = State.ToString();
					break;
			}
			DownloadUpdatesHandler.OnDownloadUpdated(this);
		}
	}
}

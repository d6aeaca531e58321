using System;
using System.Collections.Generic;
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
		}

		/// <summary>
		/// Get-only auto-property: it can be assigned only during construction.
		/// </summary>
		public long BytesReceived { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		
		public long TotalBytesToReceive { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		
		/// <summary>
		/// Stores the caller's list reference, so later changes to that list are seen here.
		/// </summary>
		public List<string> ProductIdentifiers { [MethodImpl(MethodImplOptions.NoInlining)] set { productIdentifiers = value; } }
		
		DownloadState state;
		
		/// <summary>
		/// Anyone may read the state, but only this class and its subclasses may change it.
		/// </summary>
		public DownloadState State { get { return state; } [MethodImpl(MethodImplOptions.NoInlining)] protected set { state = value; } }
		
		public float DownloadPercentage { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		
		public bool SupportsPause { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		string errorMessage;
		
		public string ErrorMessage { [MethodImpl(MethodImplOptions.NoInlining)] set { errorMessage = value; } }
		
		public string FormattedDownloadStatusString { [MethodImpl(MethodImplOptions.NoInlining)] get; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopDownload()
		{
		}

		/// <summary>
		/// Byte counts are long so sizes above int's 2,147,483,647 bytes fit. The percentage is an
		/// int, while DownloadPercentage is a float.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HandleDownloadProgressUpdated(string featureIdentifier, int percentage, long bytesReceived, long totalBytesToReceive)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HandleDownloadCompleted(string featureIdentifier, Exception exception)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateDownloadState()
		{
		}
	}
}

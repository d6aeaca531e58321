namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Why a product's download waits or stopped.
	/// </summary>
	internal enum DownloadSubStatus
	{
		/// <summary>
		/// It does not wait.
		/// </summary>
		None,

		/// <summary>
		/// It waits for a network it may be downloaded on (Wi-Fi, not cellular).
		/// </summary>
		DownloadPausedAsNeedsNetworkAccess,

		/// <summary>
		/// The regular attempts failed too often: they stopped until the circuit breakers are checked.
		/// </summary>
		DownloadRegularlyAttemptCircuitBreakerTripped,

		/// <summary>
		/// The retries failed too often: they stopped until the circuit breakers are checked.
		/// </summary>
		DownloadRetryCircuitBreakerTripped
	}

	/// <summary>
	/// The status of a product's download.
	/// </summary>
	internal class DownloadStatus
	{
		/// <summary>
		/// Why the download waits or stopped.
		/// </summary>
		internal DownloadSubStatus SubStatus { get; set; }
	}
}

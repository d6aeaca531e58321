using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Download tied to add-on products. The status log, identifiers and update handler are passed
	/// straight to the base constructor.
	/// </summary>
	class AddOnDownload : Download
	{
		IAddOnDownloader downloader;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AddOnDownload(IStatusLog statusLog, List<string> productIdentifiers, IHandleDownloadUpdates downloadUpdatesHandler)
			: base(statusLog, productIdentifiers, downloadUpdatesHandler)
		{
		}

		/// <summary>
		/// Write-only: the downloader can be replaced but not read back through this property.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		IAddOnDownloader addOnDownloader { set { downloader = value; } }

		/// <summary>
		/// Takes a single identifier, while the base class is built with a list of them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void StartDownload(string productIdentifier)
		{
		}
	}
}

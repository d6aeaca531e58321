using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// View model for one product. It can track several downloads at once through its list.
	/// </summary>
	class InAppProductViewModel
	{
		List<IDownloadInfo> downloadInfo;
		InAppProduct inAppProduct;

		internal List<IDownloadInfo> DownloadInfo { [MethodImpl(MethodImplOptions.NoInlining)] set { downloadInfo = value; } }
		
		/// <summary>
		/// Public, while the other members are internal.
		/// </summary>
		public string FormattedDownloadStatusString { [MethodImpl(MethodImplOptions.NoInlining)] get; }

		internal float DownloadPercentage { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		
		/// <summary>
		/// Only this class can assign the product; the constructor receives it.
		/// </summary>
		internal InAppProduct InAppProduct { get { return inAppProduct; } [MethodImpl(MethodImplOptions.NoInlining)] private set { inAppProduct = value; } }
		List<string> supportedVehicles;
		
		/// <summary>
		/// Stores the caller's list reference; it does not copy it.
		/// </summary>
		internal List<string> SupportedVehicles { [MethodImpl(MethodImplOptions.NoInlining)] set { supportedVehicles = value; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductViewModel(InAppProduct product)
		{
		}
	}
}

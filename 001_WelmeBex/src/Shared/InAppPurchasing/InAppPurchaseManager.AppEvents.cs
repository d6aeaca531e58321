using System;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The purchase events the app as a whole listens to. The store of this host sells nothing (nothing is
	/// purchased, no receipt is issued), so none of them is raised here.
	/// </summary>
	public partial class InAppPurchaseManager
	{
		#region Events

		/// <summary>
		/// Raised when the App Store receipt has been verified.
		/// </summary>
		public static event EventHandler ReceiptVerified;

		/// <summary>
		/// Raised when a purchase waits for its content to be downloaded.
		/// </summary>
		internal static event EventHandler<InAppPurchaseWaitingOnContentEventArgs> WaitingOnContentDownload;

		/// <summary>
		/// Raised when restoring previous purchases was asked for on a cellular connection.
		/// </summary>
		public static event EventHandler RestorePreviousPurchasesCalledOnCellular;

		#endregion
	}
}

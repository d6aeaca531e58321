using System;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The purchase events the app as a whole listens to (with RestorePreviousPurchasesCalledOnCellular): the
	/// manager raises them as the receipt is verified and as a purchase waits for its content.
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

		#endregion
	}
}

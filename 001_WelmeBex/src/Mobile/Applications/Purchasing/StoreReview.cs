using StoreKit;

namespace WelmeBex.Mobile.Applications.Purchasing
{
	/// <summary>
	/// Asks the App Store to have the user rate the app.
	/// </summary>
	internal static class StoreReview
	{
		#region Internal methods

		/// <summary>
		/// Asks the system for its rating prompt (which it shows or not, as it decides).
		/// </summary>
		internal static void RequestReview()
		{
			SKStoreReviewController.RequestReview();
		}

		#endregion
	}
}

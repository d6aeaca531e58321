using StoreKit;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Actions of the app that the system carries out.
	/// </summary>
	public static class ActionHelper
	{
		/// <summary>
		/// Asks the system to ask the user for a review of the app (it decides whether to ask).
		/// </summary>
		public static void RequestReview()
		{
			SKStoreReviewController.RequestReview();
		}
	}
}

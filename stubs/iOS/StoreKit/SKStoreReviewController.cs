// Stand-in of iOS's StoreKit.SKStoreReviewController (host): asks the user for a review of the app.
namespace StoreKit
{
	/// <summary>
	/// Asks the user to review the app. The system decides whether the request is shown; on the host it never is.
	/// </summary>
	public static class SKStoreReviewController
	{
		/// <summary>
		/// Asks for a review, if the system allows it now.
		/// </summary>
		public static void RequestReview()
		{
		}
	}
}

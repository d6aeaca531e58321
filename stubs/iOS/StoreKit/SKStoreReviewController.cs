// Stand-in of iOS's StoreKit.SKStoreReviewController (host): the system's prompt to rate the app, which it may or may not show.
namespace StoreKit
{
	/// <summary>
	/// Asks the system to prompt the user to rate the app; the system decides whether to prompt. Here it never
	/// prompts: it counts the requests.
	/// </summary>
	public static class SKStoreReviewController
	{
		/// <summary>
		/// How many times the app asked for the prompt.
		/// </summary>
		internal static int RequestCount { get; private set; }

		/// <summary>
		/// Asks for the rating prompt.
		/// </summary>
		public static void RequestReview()
		{
			RequestCount++;
		}
	}
}

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Counts what the user got done with the app, the moments that may lead to asking for a review.
	/// </summary>
	public static class AppReviewManager
	{
		private const string CodesClearedKey = "AppReviewManager.CodesCleared";

		/// <summary>
		/// How many times the user has cleared a vehicle's trouble codes.
		/// </summary>
		private static int CodesClearedCount
		{
			get
			{
				return PreferenceStore.Shared.GetValueOrDefault(CodesClearedKey, 0);
			}
		}

		/// <summary>
		/// Counts one more clear of the trouble codes.
		/// </summary>
		public static void CodesCleared()
		{
			PreferenceStore.Shared.Set(CodesClearedKey, 0, CodesClearedCount + 1);
		}
	}
}

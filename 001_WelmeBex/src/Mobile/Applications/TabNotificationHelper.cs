namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The counts the tabs show as badges: the trouble codes of the last monitor status and the pending codes.
	/// </summary>
	internal static class TabNotificationHelper
	{
		/// <summary>
		/// The number of stored trouble codes the vehicle last reported.
		/// </summary>
		internal static int DTCCount { get; set; }

		/// <summary>
		/// The number of pending (continuous) trouble codes the vehicle last reported.
		/// </summary>
		internal static int ContinuousCount { get; set; }
	}
}

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Keys of the items that gauges and colour scales are kept under.
	/// </summary>
	public static class PIDDataItem
	{
		/// <summary>
		/// The key of the dashboard PIDs' colour scale.
		/// </summary>
		public const string DASH_PID = "DASH_PID";
	}
}

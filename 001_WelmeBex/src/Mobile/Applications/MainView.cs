namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The layout measures of the performance screen.
	/// </summary>
	internal static class MainView
	{
		/// <summary>
		/// The space kept along the panels' edges, in points.
		/// </summary>
		internal static readonly float SidePadding = 10;

		/// <summary>
		/// A status label takes the panel's width divided by this.
		/// </summary>
		internal static readonly float LabelWidthMultiplier = 1.25f;
	}
}

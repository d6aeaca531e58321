namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// HTML as the app's web views show it.
	/// </summary>
	internal static class HtmlExtensions
	{
		/// <summary>
		/// The HTML laid out in one column as wide as the screen.
		/// </summary>
		internal static string SingleColumnResize(this string html)
		{
			return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"></head><body>" + html + "</body></html>";
		}
	}
}

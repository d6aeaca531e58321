namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Facts about the app.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// The app's version (major.minor.build.revision).
		/// </summary>
		internal static string GetAppVersion()
		{
			return typeof(Utilities).Assembly.GetName().Version.ToString();
		}
	}
}

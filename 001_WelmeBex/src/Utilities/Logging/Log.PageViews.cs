namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The screens the user sees, as the app's log records them.
	/// </summary>
	public sealed partial class Log
	{
		#region Public constants

		/// <summary>
		/// The category the log records screens under.
		/// </summary>
		public const string PageViewCategory = "Page View";

		#endregion

		#region Public methods

		/// <summary>
		/// Records under category that the screen named pageName appeared; a null name records that it went.
		/// </summary>
		public static void LogPageView(string pageName, string category)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "{0}: {1}", category, pageName ?? "(closed)");
		}

		#endregion
	}
}

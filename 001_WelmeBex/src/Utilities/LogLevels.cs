namespace WelmeBex.Utilities
{
	/// <summary>
	/// Levels of the lines of the app's log, from the least to the most important. A log handler
	/// keeps the lines at or above its level and drops the others.
	/// </summary>
	public enum LogLevels
	{
		/// <summary>
		/// What the app is doing: start-up, background and foreground changes, notifications.
		/// </summary>
		INFORMATION = 1,

		/// <summary>
		/// Something went wrong and the app carried on: a caught exception, an invalid request.
		/// </summary>
		WARNING = 2
	}
}

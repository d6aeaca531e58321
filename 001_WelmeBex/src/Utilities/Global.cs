namespace WelmeBex.Utilities
{
	/// <summary>
	/// App-wide services, reached from anywhere in the app. Each service is written in the part of
	/// this class that belongs to its own subject; this part holds the log.
	/// </summary>
	public static partial class Global
	{
		#region Public properties

		/// <summary>
		/// The app's log (see <see cref="WelmeBex.Utilities.LogHandler.Instance"/>).
		/// </summary>
		public static LogHandler LogHandler
		{
			get
			{
				return WelmeBex.Utilities.LogHandler.Instance;
			}
		}

		#endregion
	}
}

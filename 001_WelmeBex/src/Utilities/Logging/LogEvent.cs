namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// One event of the app's log (see <see cref="LogHandler"/>): its line "time [LEVEL] message", with the lines
	/// that follow it until the next event as its detail.
	/// </summary>
	public sealed class LogEvent
	{
		#region Public types

		/// <summary>
		/// The level of an event: the app's log writes INFORMATION and WARNING (see <see cref="LogLevels"/>).
		/// </summary>
		public enum Level
		{
			DEBUG,
			INFORMATION,
			WARNING,
			FATAL
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The event's level.
		/// </summary>
		public Level Type { get; internal set; }

		/// <summary>
		/// The category the event is shown under: its level, as the log names it.
		/// </summary>
		public string LogCategory { get; internal set; }

		/// <summary>
		/// Where the event stands in the log: the app's log records when an event was logged, not the method that
		/// logged it, so this is the event's time.
		/// </summary>
		public string Method { get; internal set; }

		/// <summary>
		/// The first line of the event's text.
		/// </summary>
		public string Message { get; internal set; }

		/// <summary>
		/// The rest of the event's text (e.g. an exception's message); null when it has one line.
		/// </summary>
		public string Detail { get; internal set; }

		/// <summary>
		/// The event's lines, as the log holds them.
		/// </summary>
		internal string Text { get; set; }

		#endregion
	}
}

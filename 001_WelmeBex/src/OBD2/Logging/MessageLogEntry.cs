using System;

namespace WelmeBex.OBD2.Logging
{
	/// <summary>
	/// One message of the message log: when, in which category, and what.
	/// </summary>
	public sealed class MessageLogEntry
	{
		internal MessageLogEntry(DateTime time, MessageLogCategory category, string message)
		{
			this.Time = time;
			this.Category = category;
			this.Message = message;
		}

		/// <summary>
		/// When the message was logged (UTC).
		/// </summary>
		public DateTime Time { get; }

		/// <summary>
		/// The message's category.
		/// </summary>
		public MessageLogCategory Category { get; }

		/// <summary>
		/// The message's text.
		/// </summary>
		public string Message { get; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return this.Category + ": " + this.Message;
		}
	}
}

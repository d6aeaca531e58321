using System;

namespace WelmeBex.OBD2.Logging
{
	/// <summary>
	/// A message just added to the message log.
	/// </summary>
	public sealed class MessageLogEventArgs : EventArgs
	{
		internal MessageLogEventArgs(MessageLogEntry message)
		{
			this.Message = message;
		}

		/// <summary>
		/// The message.
		/// </summary>
		public MessageLogEntry Message { get; }
	}
}

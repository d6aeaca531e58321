using System;
using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A message for the user from the scan tool (<see cref="ScanTool.DisplayUserMessage"/>), with a title
	/// and the answers the user may give (button title and its meaning).
	/// </summary>
	public sealed class UserMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a message with a title and no particular answers.
		/// </summary>
		public UserMessageEventArgs(string title, string message)
			: this(title, message, null)
		{
		}

		/// <summary>
		/// Creates a message with a title and the answers the user may give.
		/// </summary>
		public UserMessageEventArgs(string title, string message, IDictionary<string, string> options)
		{
			this.Title = title;
			this.Message = message;
			this.Options = options != null ? new Dictionary<string, string>(options) : new Dictionary<string, string>();
		}

		/// <summary>
		/// The message's title.
		/// </summary>
		public string Title { get; }

		/// <summary>
		/// The message's text.
		/// </summary>
		public string Message { get; }

		/// <summary>
		/// The answers the user may give: button title and its meaning; empty when the message only informs.
		/// </summary>
		public IReadOnlyDictionary<string, string> Options { get; }
	}
}

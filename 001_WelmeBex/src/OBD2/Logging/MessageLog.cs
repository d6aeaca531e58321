using System;
using System.Diagnostics;

namespace WelmeBex.OBD2.Logging
{
	/// <summary>
	/// The log of what the scan tool does while it connects and while the connection lasts ("Connecting to
	/// 127.0.0.1:35000", "Adapter: ELM327 v1.5", "Vehicle protocol: ...", "Connection to the adapter lost").
	/// Each message is raised to <see cref="ConnectionMessageAvailable"/> and written to the trace log.
	/// </summary>
	public sealed class MessageLog
	{
		#region Private fields

		private static readonly MessageLog instance = new MessageLog();
		private static readonly MessageLogCategory scanTool = new MessageLogCategory("Scan Tool");

		#endregion

		#region Initialization

		private MessageLog()
		{
		}

		#endregion

		#region Public members

		/// <summary>
		/// The app's message log.
		/// </summary>
		public static MessageLog Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The category of the scan tool's connection messages.
		/// </summary>
		public static MessageLogCategory ScanTool
		{
			get
			{
				return scanTool;
			}
		}

		/// <summary>
		/// Raised on the logging thread for each connection message.
		/// </summary>
		public event EventHandler<MessageLogEventArgs> ConnectionMessageAvailable;

		#endregion

		#region Internal members

		/// <summary>
		/// Logs a connection message of the scan tool and raises <see cref="ConnectionMessageAvailable"/>; an
		/// exception thrown by a subscriber is written to the trace log and does not reach the scan tool.
		/// </summary>
		internal void AddConnectionMessage(string message)
		{
			MessageLogEntry entry = new MessageLogEntry(DateTime.UtcNow, scanTool, message);
			Trace.WriteLine(entry.ToString());

			EventHandler<MessageLogEventArgs> handlers = this.ConnectionMessageAvailable;
			if (handlers == null)
				return;

			MessageLogEventArgs e = new MessageLogEventArgs(entry);
			foreach (EventHandler<MessageLogEventArgs> handler in handlers.GetInvocationList())
			{
				try
				{
					handler(this, e);
				}
				catch (Exception ex)
				{
					Trace.WriteLine("A connection message subscriber failed: " + ex);
				}
			}
		}

		#endregion
	}
}

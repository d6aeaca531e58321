using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WelmeBex.Mobile.Applications;
using WelmeBex.Resources;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The events of the app's log (<see cref="Global.LogHandler"/>) for the message log, and the debug
	/// information it mails to support.
	/// </summary>
	public sealed partial class Log
	{
		#region Private fields

		private static readonly Regex eventLine = new Regex(@"^(\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3}) \[(\w+)\] (.*)$");

		#endregion

		#region Public members

		/// <summary>
		/// The debug information sent with a problem: the app, the device, the time and the app's log.
		/// </summary>
		public string DebugInfoString
		{
			get { return ErrorLogSupportWriter.Instance.SupportLogText; }
		}

		/// <summary>
		/// The subject of the mail with the debug information.
		/// </summary>
		public string DebugEmailSubjectString
		{
			get { return AppResources.SupportLogEmailSubject; }
		}

		/// <summary>
		/// Where the debug information is mailed: the support address.
		/// </summary>
		public string DebugRecipientEmailString
		{
			get { return SupportHelper.EmailAddress; }
		}

		/// <summary>
		/// The events of the app's log, oldest first; none when it has not been written.
		/// </summary>
		public List<LogEvent> FetchAllLogEvents()
		{
			string path = Global.LogHandler.FilePath;
			List<LogEvent> events = new List<LogEvent>();
			if (!File.Exists(path))
				return events;

			foreach (string line in File.ReadAllLines(path))
			{
				Match match = eventLine.Match(line);
				LogEvent.Level level;
				if (match.Success && Enum.TryParse(match.Groups[2].Value, out level))
				{
					events.Add(new LogEvent { Type = level, LogCategory = match.Groups[2].Value, Method = match.Groups[1].Value, Message = match.Groups[3].Value, Text = line });
				}
				else if (events.Count > 0)
				{
					LogEvent last = events[events.Count - 1];
					last.Detail = last.Detail == null ? line : last.Detail + Environment.NewLine + line;
					last.Text += Environment.NewLine + line;
				}
			}
			return events;
		}

		/// <summary>
		/// Removes the event from the app's log.
		/// </summary>
		public void DeleteLogEvent(LogEvent logEvent)
		{
			List<LogEvent> events = this.FetchAllLogEvents();
			int index = events.FindIndex(e => e.Text == logEvent.Text);
			if (index < 0)
				return;
			events.RemoveAt(index);
			File.WriteAllLines(Global.LogHandler.FilePath, events.Select(e => e.Text));
		}

		#endregion
	}
}

// Stand-in of the Firebase Analytics library (analytics service): keeps the events it is sent, once Firebase is configured.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Foundation;

namespace Firebase.Core
{
	/// <summary>
	/// The Firebase app of the process: analytics keeps events only once it is configured.
	/// </summary>
	public static class App
	{
		/// <summary>
		/// Whether Firebase is configured.
		/// </summary>
		public static bool IsConfigured { get; private set; }

		/// <summary>
		/// Configures Firebase for the app.
		/// </summary>
		public static void Configure()
		{
			IsConfigured = true;
		}
	}
}

namespace Firebase.Analytics
{
	/// <summary>
	/// The analytics service. Each event it is sent once Firebase is configured is kept, as its name and
	/// parameters, in <see cref="Events"/> and as a line of ~/.welmebex-firebase/events.log; before that,
	/// events are dropped, as Firebase drops them.
	/// </summary>
	public static class Analytics
	{
		static readonly List<string> events = new List<string>();

		/// <summary>
		/// The events kept, oldest first: "name key=value, key=value".
		/// </summary>
		public static IReadOnlyList<string> Events
		{
			get
			{
				lock (events)
				{
					return events.ToArray();
				}
			}
		}

		/// <summary>
		/// The file the events are kept in.
		/// </summary>
		public static string EventsFilePath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), ".welmebex-firebase", "events.log"); }
		}

		/// <summary>
		/// Sends the event with its parameters.
		/// </summary>
		public static void LogEvent(string name, NSDictionary<NSString, NSObject> parameters)
		{
			if (!Core.App.IsConfigured)
			{
				return;
			}
			string text = name + " " + string.Join(", ", (parameters ?? new NSDictionary<NSString, NSObject>()).Select(p => p.Key + "=" + p.Value));
			lock (events)
			{
				events.Add(text);
				Directory.CreateDirectory(Path.GetDirectoryName(EventsFilePath));
				File.AppendAllText(EventsFilePath, DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " " + text + Environment.NewLine);
			}
		}
	}
}

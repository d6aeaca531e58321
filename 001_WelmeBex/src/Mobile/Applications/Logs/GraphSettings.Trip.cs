using System;
using System.IO;
using System.Xml.Linq;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// Reading the settings file, and the trip and log that graphing runs.
	/// </summary>
	partial class GraphSettings
	{
		/// <summary>
		/// Whether the MIL status is read along with the graphs.
		/// </summary>
		internal bool MIL { get; set; }

		/// <summary>
		/// Whether logs keep collecting while the graphs are not shown (then graphing does not start or stop
		/// the trip).
		/// </summary>
		internal bool CollectLogsDataInBackground { get; set; }

		static readonly Trip currentTrip = new Trip();

		/// <summary>
		/// The trip graphing runs: one for all the settings read, so that a trip started before the
		/// settings are read again is the one that stops.
		/// </summary>
		internal Trip CurrentTrip
		{
			get { return currentTrip; }
		}

		/// <summary>
		/// Reads the settings that <see cref="Save"/> wrote (the layout); a missing file gives the settings of
		/// a one-column layout with a row per graph of the default configuration (4 by 1).
		/// </summary>
		internal static GraphSettings FromFile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return new GraphSettings(new GraphLayout(4, 1));
			}
			XElement layout = XDocument.Load(fileName).Root.Element("Layout");
			return new GraphSettings(new GraphLayout((int)layout.Element("Rows"), (int)layout.Element("Columns")));
		}

		/// <summary>
		/// Closes the log of the trip: what it recorded is added to its file.
		/// </summary>
		internal void CloseLogs()
		{
			this.CurrentTrip.CloseLog();
		}
	}
}

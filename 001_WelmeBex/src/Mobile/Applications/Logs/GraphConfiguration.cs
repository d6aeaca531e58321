using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using OxyPlot;
using WelmeBex.Graphing;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// What is graphed: the items, their Y axes, and whether they share one graph.
	/// </summary>
	class GraphConfiguration
	{
		/// <summary>
		/// The graphed items.
		/// </summary>
		internal List<GraphItem> GraphItems { get; private set; } = new List<GraphItem>();

		/// <summary>
		/// The side of each item's Y axis on the shared graph.
		/// </summary>
		internal List<YAxisPosition> YAxisPosition { get; set; }

		/// <summary>
		/// The Y axis group of each item on the shared graph: items of one group share an axis.
		/// </summary>
		internal List<int> YAxisPositionMergeGroups { get; set; }

		/// <summary>
		/// Whether all items are on one graph.
		/// </summary>
		internal bool PidsOnSameY { get; set; }

		/// <summary>
		/// Whether the MIL status is read along with the graphs.
		/// </summary>
		internal bool MIL { get; set; }

		/// <summary>
		/// Colour palettes by name, for the series of an axis.
		/// </summary>
		internal Dictionary<string, IEnumerable<OxyColor>> ColorPalettes { get; private set; } = new Dictionary<string, IEnumerable<OxyColor>>();

		/// <summary>
		/// Four graphs: engine speed, vehicle speed, coolant temperature and throttle position.
		/// </summary>
		internal static GraphConfiguration CreateDefaultFourGraphConfiguration()
		{
			var configuration = new GraphConfiguration();
			configuration.GraphItems.Add(new GraphItem(PID.Find(0x0C), OxyColors.Red));
			configuration.GraphItems.Add(new GraphItem(PID.Find(0x0D), OxyColors.Blue));
			configuration.GraphItems.Add(new GraphItem(PID.Find(0x05), OxyColors.Green));
			configuration.GraphItems.Add(new GraphItem(PID.Find(0x11), OxyColors.Orange));
			return configuration;
		}

		/// <summary>
		/// Reads a configuration file: a GraphConfiguration element (attributes PidsOnSameY, MIL) with a
		/// GraphItem element per item (Pid: the service 01 number; Hide, ItemType, YAxisPosition, Color
		/// "#aarrggbb"; all but Pid optional). Items of unknown parameters are left out. Null when there is no
		/// file or it cannot be read.
		/// </summary>
		internal static GraphConfiguration FromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				XElement root = XDocument.Load(path).Root;
				var configuration = new GraphConfiguration
				{
					PidsOnSameY = (bool?)root.Attribute("PidsOnSameY") ?? false,
					MIL = (bool?)root.Attribute("MIL") ?? false
				};
				foreach (XElement element in root.Elements("GraphItem"))
				{
					PID pid = PID.Find(int.Parse((string)element.Attribute("Pid"), CultureInfo.InvariantCulture));
					if (pid == null)
					{
						continue;
					}
					string color = (string)element.Attribute("Color");
					var item = new GraphItem(pid, color == null ? OxyColors.Automatic : OxyColor.Parse(color))
					{
						Hide = (bool?)element.Attribute("Hide") ?? false,
						ItemType = (GraphItemType)Enum.Parse(typeof(GraphItemType), (string)element.Attribute("ItemType") ?? "Line"),
						YAxisPosition = (YAxisPosition)Enum.Parse(typeof(YAxisPosition), (string)element.Attribute("YAxisPosition") ?? "Left")
					};
					configuration.GraphItems.Add(item);
				}
				return configuration;
			}
			catch (Exception ex) when (ex is XmlException || ex is FormatException || ex is ArgumentException || ex is IOException)
			{
				return null;
			}
		}

		/// <summary>
		/// A copy whose items and lists can be changed without changing this one.
		/// </summary>
		internal GraphConfiguration Clone()
		{
			var clone = (GraphConfiguration)this.MemberwiseClone();
			clone.GraphItems = this.GraphItems.Select(item => item.Clone()).ToList();
			clone.YAxisPosition = this.YAxisPosition == null ? null : new List<YAxisPosition>(this.YAxisPosition);
			clone.YAxisPositionMergeGroups = this.YAxisPositionMergeGroups == null ? null : new List<int>(this.YAxisPositionMergeGroups);
			clone.ColorPalettes = new Dictionary<string, IEnumerable<OxyColor>>(this.ColorPalettes);
			return clone;
		}

		/// <summary>
		/// Takes this configuration's parameters out of the logged ones and stops reading the MIL for it, before
		/// another configuration replaces it.
		/// </summary>
		internal void CleanupPreviousInstanceFromVehicleManagement(PIDOperation pidOperation, PIDs pids, UnitSystem units)
		{
			if (pids.OBD2LoggingPIDs != null)
			{
				pids.OBD2LoggingPIDs = pids.OBD2LoggingPIDs.Where(logged => logged == null || this.GraphItems.All(item => item.Pid != logged.Pid)).ToArray();
			}
			if (this.MIL)
			{
				pidOperation.SetMIL(false);
			}
		}
	}
}

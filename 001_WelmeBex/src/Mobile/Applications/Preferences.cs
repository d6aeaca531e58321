/*
 * Saves every preference category to one XML file and loads them back. A Preferences object builds
 * its six category objects once and exposes them. Each category supplies a list of
 * PreferenceConverters that pair a storage key with string get and set functions. Export writes a
 * root element with version attributes and one child element per category, each holding one
 * element per converter named by its key. Import reads the same layout and routes each category
 * element it recognises to ImportCategory, which UnitsPreferences.LoadUnitSystem also reuses for
 * its own file.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications {
	/// <summary>
	///   Exposes application preferences.
	/// </summary>
	internal partial class Preferences {
		private CommunicationsPreferences communications;
		private GeneralPreferences general;
		private MapPreferences map;
		private UnitsPreferences units;
		private LoggingPreferences logging;
		private DropboxPreferences _dropbox;
		private static readonly string ExportFileVersion;

		public Preferences() {
			communications = new CommunicationsPreferences();
			general = new GeneralPreferences();
			map = new MapPreferences();
			units = new UnitsPreferences();
			logging = new LoggingPreferences();
			_dropbox = new DropboxPreferences();
		}

		///  <summary>
		/// 	Gets communications preferences
		///  </summary>
		/// <value>The preferences.</value>
		internal CommunicationsPreferences Communications {
			get { return communications; }
		}

		/// <summary>
		///   Gets general preferences
		/// </summary>
		internal GeneralPreferences General {
			get { return general; }
		}

		/// <summary>
		///   Gets map preferences
		/// </summary>
		internal MapPreferences Map {
			get { return map; }
		}

		/// <summary>
		///   Gets units preferences
		/// </summary>
		internal UnitsPreferences Units {
			get { return units; }
		}

		/// <summary>
		///   Gets logging preferences
		/// </summary>
		internal LoggingPreferences Logging {
			get { return logging; }
		}

		/// <summary>
		/// Get Dropbox preferences
		/// </summary>
		internal DropboxPreferences Dropbox { get { return _dropbox; } }

		/// <summary>
		/// The file at filePath is created or overwritten. Each WriteStartElement is paired with a
		/// WriteEndElement, so the category elements sit side by side under the root.
		/// </summary>
		internal void Export(string filePath) {
			//setup up the xml writer; Encoding.Unicode so we can output data in languages other than English
			using (var writer = XmlWriter.Create(filePath, new XmlWriterSettings { Encoding = System.Text.Encoding.Unicode })) {
				writer.WriteStartDocument();

				//begin the root node
				writer.WriteStartElement("exportedPreferences");
				writer.WriteAttributeString("exportedPrefsVersion", ExportFileVersion);
				writer.WriteAttributeString("appVersion", Utilities.GetAppVersion());

				//communications
				writer.WriteStartElement("communications");
				ExportCategory(writer, Communications.PreferenceConverters);
				writer.WriteEndElement();

				//general
				writer.WriteStartElement("general");
				ExportCategory(writer, General.PreferenceConverters);
				writer.WriteEndElement();

				//map
				writer.WriteStartElement("map");
				ExportCategory(writer, Map.PreferenceConverters);
				writer.WriteEndElement();

				//units
				writer.WriteStartElement("units");
				ExportCategory(writer, Units.PreferenceConverters);
				writer.WriteEndElement();

				//logging
				writer.WriteStartElement("logging");
				ExportCategory(writer, Logging.PreferenceConverters);
				writer.WriteEndElement();

				//dropbox
				writer.WriteStartElement("dropbox");
				ExportCategory(writer, Dropbox.PreferenceConverters);
				writer.WriteEndElement();

				//close the root element
				writer.WriteEndElement();

				writer.WriteEndDocument();
			}
		}

		/// <summary>
		/// Converter keys become element names as they stand, so each key must be a valid XML name
		/// or XmlWriter throws.
		/// </summary>
		private static void ExportCategory(XmlWriter writer, IList<PreferenceConverter> converters) {
			foreach (var converter in converters)
				writer.WriteElementString(converter.Key, converter.GetValue());
		}

		internal void Import(string filePath) {
			var doc = new XmlDocument();
			// With no resolver, Load does not fetch DTDs or external entities that the file refers
			// to.
			doc.XmlResolver = null;
			doc.Load(filePath);

			//prefs element
			var list = doc.ChildNodes;
			XmlNode prefs = null;
			// Only top-level nodes are searched, and the first one named exportedPreferences is
			// used. A file without one changes nothing.
			foreach (XmlNode child in list) {
				if (child.Name != "exportedPreferences") continue;
				prefs = child;
				break;
			}
			if (prefs == null) return;

			//communications
			foreach (XmlNode child in prefs.ChildNodes) {
				if (child.Name == "communications") ImportCategory(child, Communications.PreferenceConverters);
				if (child.Name == "general") ImportCategory(child, General.PreferenceConverters);
				if (child.Name == "map") ImportCategory(child, Map.PreferenceConverters);
				if (child.Name == "logging") ImportCategory(child, Logging.PreferenceConverters);
			}
		}

		/// <summary>
		/// Each child element is handed to every converter whose key equals its name, and unmatched
		/// elements are ignored. If a key appears twice, the later element's text is applied last.
		/// </summary>
		internal static void ImportCategory(XmlNode categoryNode, IList<PreferenceConverter> converters) {
			foreach (XmlNode child in categoryNode.ChildNodes)
				foreach (var converter in converters)
					if (converter.Key == child.Name) converter.SetValue(child.InnerText);
		}
	}
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace WelmeBex.Resources
{
	/// <summary>
	/// The app's text, one table per language. A table is an XML file of
	/// <c>&lt;string key="..."&gt;text&lt;/string&gt;</c> elements named after its culture (en.xml,
	/// de.xml, de-AT.xml); the app's tables ship inside its assembly, from Resources/Strings. A key
	/// is looked up in the table of the culture, then of its parent cultures, then in English; a
	/// key found nowhere is its own text.
	/// </summary>
	internal sealed class StringTable
	{
		#region Private constants

		private const string ResourceNamePrefix = "WelmeBex.Resources.Strings.";
		private const string TableFileExtension = ".xml";
		private const string FallbackCultureName = "en";
		private const string StringElementName = "string";
		private const string KeyAttributeName = "key";

		#endregion

		#region Private fields

		private static readonly Lazy<StringTable> shared = new Lazy<StringTable>(() => new StringTable(openEmbeddedTable));

		private readonly Func<string, Stream> openTable;
		private readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, string>> tables =
			new ConcurrentDictionary<string, IReadOnlyDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a lookup whose tables come from openTable, which is given a culture name and
		/// returns the stream of that culture's table, or null when there is none. Each table is
		/// read once, on its first use.
		/// </summary>
		internal StringTable(Func<string, Stream> openTable)
		{
			this.openTable = openTable ?? throw new ArgumentNullException(nameof(openTable));
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's own tables, shipped inside its assembly.
		/// </summary>
		internal static StringTable Shared
		{
			get
			{
				return shared.Value;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Gives the text of key in culture: from the culture's table, else from its parent
		/// cultures' tables, else from the English table, else the key itself. A null culture
		/// means English.
		/// </summary>
		internal string Lookup(string key, CultureInfo culture)
		{
			if (key == null)
				return null;

			foreach (string cultureName in lookupOrder(culture))
			{
				string text;

				if (this.table(cultureName).TryGetValue(key, out text))
					return text;
			}

			return key;
		}

		#endregion

		#region Private methods

		private static IEnumerable<string> lookupOrder(CultureInfo culture)
		{
			for (CultureInfo current = culture; current != null && !string.IsNullOrEmpty(current.Name); current = current.Parent)
				yield return current.Name;

			yield return FallbackCultureName;
		}

		private IReadOnlyDictionary<string, string> table(string cultureName)
		{
			return this.tables.GetOrAdd(cultureName, name =>
			{
				using (Stream stream = this.openTable(name))
				{
					return stream == null ? new Dictionary<string, string>() : readTable(stream);
				}
			});
		}

		private static Dictionary<string, string> readTable(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreComments = true };

			using (XmlReader reader = XmlReader.Create(stream, settings))
			{
				return WelmeBex.Utilities.KeyedTextXml.Read(reader, StringElementName, KeyAttributeName);
			}
		}

		private static Stream openEmbeddedTable(string cultureName)
		{
			return typeof(StringTable).GetTypeInfo().Assembly.GetManifestResourceStream(ResourceNamePrefix + cultureName + TableFileExtension);
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Xml;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Reads the app's keyed text files: elements of one name, each with a key attribute and its text.
	/// </summary>
	internal static class KeyedTextXml
	{
		/// <summary>
		/// The text of each element named <paramref name="elementName"/>, by its <paramref name="keyAttributeName"/>
		/// attribute; elements without the attribute are skipped, and a later element wins over an earlier one
		/// with the same key.
		/// </summary>
		internal static Dictionary<string, string> Read(XmlReader reader, string elementName, string keyAttributeName)
		{
			Dictionary<string, string> read = new Dictionary<string, string>(StringComparer.Ordinal);
			reader.MoveToContent();

			while (!reader.EOF)
			{
				if (reader.NodeType != XmlNodeType.Element || reader.Name != elementName)
				{
					reader.Read();
					continue;
				}

				string key = reader.GetAttribute(keyAttributeName);
				string text = reader.ReadElementContentAsString();

				if (key != null)
					read[key] = text;
			}

			return read;
		}
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace WelmeBex.Utilities.Xml
{
	/// <summary>
	/// Writes an XML file of nodes whose values are attributes, e.g. &lt;PidItem Cycles="1" PID="0C" /&gt;.
	/// </summary>
	public sealed class XmlNodeWriter : IDisposable
	{
		private readonly XmlWriter writer;

		/// <summary>
		/// Writes to the stream (indented, UTF-8).
		/// </summary>
		public XmlNodeWriter(Stream stream)
		{
			this.writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true });
		}

		/// <summary>
		/// Starts a node.
		/// </summary>
		public void WriteStartNode(string name)
		{
			this.writer.WriteStartElement(name);
		}

		/// <summary>
		/// Writes a value of the node started last, before any node inside it (invariant culture).
		/// </summary>
		public void WriteValue(string name, object value)
		{
			this.writer.WriteAttributeString(name, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Ends the node started last (of that name).
		/// </summary>
		public void WriteEndNode(string name)
		{
			this.writer.WriteEndElement();
		}

		/// <summary>
		/// Finishes the file.
		/// </summary>
		public void Dispose()
		{
			this.writer.Dispose();
		}
	}
}

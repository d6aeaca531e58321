using System;
using System.Globalization;
using System.IO;
using System.Xml;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// Base for styles saved as an SGaugeTemplate XML document. The subclass supplies the body and
	/// the version.
	/// </summary>
	internal abstract class SGaugeStyle
	{
		#region Fields

		/// <summary>
		/// The number of the built-in style this style started as (0, the first, for one read from a file):
		/// the number a gauge configuration keeps in the dashboard file.
		/// </summary>
		protected int builtInStyle;

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal SGaugeStyle()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// The version of the style's file form; a style made of parts adds theirs to it.
		/// </summary>
		protected virtual string FileVersion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "1.0"; }
		}

		/// <summary>
		/// The name of the element that holds the style inside a gauge configuration's XML.
		/// </summary>
		internal string XmlNodeName { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Save(string fileName)
		{
			// File.Create overwrites an existing file of the same name.
			using (var destination = File.Create(fileName))
			{
				this.Save(destination);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Save(Stream stream)
		{
			// en-US formatting keeps decimal points the same in every file, whatever the device
			// locale.
			CultureInfo cultureInfo = new CultureInfo("en-US");

			XmlWriterSettings settings = new XmlWriterSettings();
			// The caller's stream stays open. The file overload disposes it itself.
			settings.CloseOutput = false;
			settings.Indent = true;
			settings.ConformanceLevel = ConformanceLevel.Document;

			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartDocument();

				writer.WriteStartElement("SGaugeTemplate");
				writer.WriteAttributeString("Version", this.FileVersion);

				this.ToXml(writer, cultureInfo);

				writer.WriteEndElement(); // SGaugeTemplate
				writer.WriteEndDocument();
			}
		}

		/// <summary>
		/// Writes the style's values; the base style holds none of its own, its subclasses write theirs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
		}

		/// <summary>
		/// Reads the style from a file that Save wrote.
		/// </summary>
		internal void Load(string fileName)
		{
			using (var source = File.OpenRead(fileName))
			{
				this.Load(source);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Load(Stream stream)
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");

			XmlDocument document = new XmlDocument();
			document.Load(stream);
			this.FromXml(document.DocumentElement, cultureInfo);
		}

		/// <summary>
		/// Reads the style's values; the base style holds none of its own, its subclasses read theirs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
		}

		#endregion

		#region Methods - Protected

		/// <summary>
		/// Starts a built-in style. The tree holds only the built-in styles' names, not their
		/// values, so every part is read from an empty document and takes the plain defaults
		/// (black colours, zero sizes, options off).
		/// </summary>
		protected void SetStyle(Enum style)
		{
			this.builtInStyle = Convert.ToInt32(style);
			this.FromXml(new XmlDocument().CreateElement("root"), new CultureInfo("en-US"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected abstract SGaugeStyle CreateNew();

		#endregion
	}
}

/*
 * Keeps a tick style's colour, width and length, and converts the width and length to and from a
 * Ticks XML element; the colour is not written.
 */
using System.Globalization;
using System.Xml;

using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal class SGaugeAxisTickSyle
	{
		#region Fields

		UIColor color;
		private float width;
		private float length;

		#endregion

		#region Properties

		internal UIColor Color
		{
			get { return this.color; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.color = value; }
		}

		internal float Width
		{
			get { return this.width; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.width = value; }
		}

		internal float Length
		{
			get { return this.length; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.length = value; }
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			writer.WriteStartElement("Ticks");
			writer.WriteAttributeString("Width", this.width.ToString(cultureInfo));
			writer.WriteAttributeString("Length", this.length.ToString(cultureInfo));
			writer.WriteEndElement();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			// The descendant-or-self query takes the first Ticks at or below the node;
			// SGaugeAxisStyle hands each Ticks element in directly, so the minor and major styles
			// each read their own.
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::Ticks");
			this.width = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Width", cultureInfo);
			this.length = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Length", cultureInfo);
		}

		#endregion
	}
}

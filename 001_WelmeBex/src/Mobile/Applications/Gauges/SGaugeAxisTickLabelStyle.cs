/*
 * Holds how tick labels look: whether they are shown, their colour, rotation, font scale and
 * offset from the tick line. All but the colour go to and from a Labels XML element. Rotate has
 * only a setter, so its value leaves the object only through ToXml.
 */
using System;
using System.Globalization;
using System.Xml;

using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal class SGaugeAxisTickLabelStyle
	{
		#region Fields

		private bool visible;
		private UIColor color;
		private bool rotate;
		private float fontScale;
		private float offsetFromTickline;

		#endregion

		#region Properties

		internal bool Visible
		{
			get { return this.visible; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.visible = value; }
		}

		internal UIColor Color
		{
			get { return this.color; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.color = value; }
		}

		internal bool Rotate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.rotate = value; }
		}

		internal float FontScale
		{
			get { return this.fontScale; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.fontScale = value; }
		}

		internal float OffsetFromTickline
		{
			get { return this.offsetFromTickline; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.offsetFromTickline = value; }
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			writer.WriteStartElement("Labels");
			// Booleans are written as lowercase "true" or "false"; the numbers use the given
			// culture.
			writer.WriteAttributeString("Visible", this.visible.ToString().ToLower());
			writer.WriteAttributeString("Rotate", this.rotate.ToString().ToLower());
			writer.WriteAttributeString("FontScale", this.fontScale.ToString(cultureInfo));
			writer.WriteAttributeString("Offset", this.offsetFromTickline.ToString(cultureInfo));
			writer.WriteEndElement();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::Labels");
			// Booleans are read through the numeric attribute reader, and any non-zero result
			// counts as true.
			this.visible = GeneralUtilities.GetXmlAttributeDoubleValue(node, "Visible", cultureInfo) != 0;
			this.rotate = GeneralUtilities.GetXmlAttributeDoubleValue(node, "Rotate", cultureInfo) != 0;
			this.fontScale = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "FontScale", cultureInfo);
			this.offsetFromTickline = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Offset", cultureInfo);
		}

		#endregion
	}
}

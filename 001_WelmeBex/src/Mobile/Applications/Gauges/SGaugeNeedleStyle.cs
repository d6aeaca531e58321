/*
 * Holds a gauge needle's look (visibility, starting length, length, width, colour and border) and
 * writes and reads the non-colour values as attributes of a Needle XML element. Writing is split:
 * ToXml opens and closes the element, while WriteNeedleAttributes fills in the attributes, so a
 * subclass can add its own attributes to the same element. Color and BorderColor can only be set
 * and are not part of the XML.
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
	/// <summary>
	/// Base needle style. The radial subclass adds its knob to ToXml and FromXml.
	/// </summary>
	internal class SGaugeNeedleStyle
	{
		#region Fields

		private bool visible;
		private float startingLength;
		private float length;
		private float width;
		private UIColor color;
		private float borderWidth;
		private UIColor borderColor;

		#endregion

		#region Properties

		internal bool Visible
		{
			get { return this.visible; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.visible = value; }
		}

		internal float StartingLength
		{
			get { return this.startingLength; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.startingLength = value; }
		}

		internal float Length
		{
			get { return this.length; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.length = value; }
		}

		internal float Width
		{
			get { return this.width; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.width = value; }
		}

		internal UIColor Color
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.color = value; }
		}

		internal float BorderWidth
		{
			get { return this.borderWidth; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.borderWidth = value; }
		}

		internal UIColor BorderColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.borderColor = value; }
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			// Attributes can only be added between the start and the end of the element. A
			// subclass overriding ToXml calls WriteNeedleAttributes in that same window, as the
			// radial needle style does.
			writer.WriteStartElement("Needle");
			this.WriteNeedleAttributes(writer, cultureInfo);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the needle's values as attributes of the Needle element begun.
		/// </summary>
		protected void WriteNeedleAttributes(XmlWriter writer, CultureInfo cultureInfo)
		{
			// Visible goes out as lowercase "true" or "false"; the numbers are formatted with the
			// given culture.
			writer.WriteAttributeString("Visible", this.visible.ToString().ToLower());
			writer.WriteAttributeString("StartingLength", this.startingLength.ToString(cultureInfo));
			writer.WriteAttributeString("Length", this.length.ToString(cultureInfo));
			writer.WriteAttributeString("Width", this.width.ToString(cultureInfo));

			writer.WriteAttributeString("BorderWidth", this.borderWidth.ToString(cultureInfo));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			// Reads the first Needle at or below the node; Visible counts as true when the numeric
			// reader returns anything other than zero.
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::Needle");
			this.visible = GeneralUtilities.GetXmlAttributeDoubleValue(node, "Visible", cultureInfo) != 0;
			this.startingLength = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "StartingLength", cultureInfo);
			this.length = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Length", cultureInfo);
			this.width = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Width", cultureInfo);
			this.borderWidth = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "BorderWidth", cultureInfo);
		}

		#endregion
	}
}

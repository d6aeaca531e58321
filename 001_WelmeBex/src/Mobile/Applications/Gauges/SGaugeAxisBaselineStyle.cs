/*
 * Keeps an axis baseline's position, width and colour, and converts the position and width to and
 * from a Baseline XML element using the culture passed in; the colour is only set and goes into no
 * XML.
 */
using System.Globalization;
using System.Xml;

using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal class SGaugeAxisBaselineStyle
	{
		#region Fields

		UIColor color;
		private float position;
		private float width;

		#endregion

		#region Properties

		internal UIColor Color
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.color = value; }
		}

		internal float Position
		{
			get { return this.position; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.position = value; }
		}

		internal float Width
		{
			get { return this.width; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.width = value; }
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			// Writes an empty Baseline element whose Position and Width attributes are formatted
			// with the given culture, so the same culture must be used when reading them back.
			writer.WriteStartElement("Baseline");
			writer.WriteAttributeString("Position", this.position.ToString(cultureInfo));
			writer.WriteAttributeString("Width", this.width.ToString(cultureInfo));
			writer.WriteEndElement();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			// The descendant-or-self query takes the first Baseline at or below the node, so
			// SGaugeAxisStyle can pass in its whole Axis element.
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::Baseline");
			this.position = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Position", cultureInfo);
			this.width = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "Width", cultureInfo);
		}

		#endregion
	}
}

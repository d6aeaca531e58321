/*
 * Arc part of a gauge frame style: start and end angles, a radius multiplier, a line length and
 * whether the value is shown. ToXml writes them as child elements after the base frame fields.
 * FromXml reads them back by the same keys with the same culture. GaugeLocation derives the sweep
 * direction from the two angles.
 */
using System;
using System.Xml;
using System.Globalization;

namespace WelmeBex.Mobile.Applications.Gauges
{
	partial class SGaugeArcFrameStyle : SGaugeFrameStyle
	{
		float angleStart;
		float angleEnd;
		float arcRadiusMultipler;
		float lineLength;
		bool valueVisible;
		
		internal float AngleStart
		{
			set { this.angleStart = value; }
		}

		internal float AngleEnd
		{
			set { this.angleEnd = value; }
		}

		internal float ArcRadiusMultipler
		{
			set { this.arcRadiusMultipler = value; }
		}

		internal float LineLength
		{
			set { this.lineLength = value; }
		}

		internal bool ValueVisible
		{
			set
			{
				this.valueVisible = value;
			}
		}

		internal ArcGaugeLocation GaugeLocation
		{
			get
			{
				// Example: start 135 and end 405 give Clockwise. Equal angles, or an end below the
				// start, give Counterclockwise.
				if (angleEnd > angleStart)
					return ArcGaugeLocation.Clockwise;
				else
					return ArcGaugeLocation.Counterclockwise;
			}
		}

		internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			base.ToXml(writer, cultureInfo);
			writer.WriteElementString(Key_AngleStart, angleStart.ToString(cultureInfo));
			writer.WriteElementString(Key_AngleEnd, angleEnd.ToString(cultureInfo));
			writer.WriteElementString(Key_ArcRadiusMultipler, arcRadiusMultipler.ToString(cultureInfo));
			writer.WriteElementString(Key_LineLength, lineLength.ToString(cultureInfo));
			// A bool is written as True or False whatever the culture, which is the form
			// Boolean.Parse reads back.
			writer.WriteElementString(Key_ValueVisible, valueVisible.ToString(cultureInfo));
		}

		internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			base.FromXml(xmlNode, cultureInfo);
			// Each key has to be present. A missing element makes SelectSingleNode return null, so
			// reading InnerText throws. Text that is not a number in this culture makes
			// float.Parse throw.
			angleStart = float.Parse(xmlNode.SelectSingleNode(Key_AngleStart).InnerText, cultureInfo);
			angleEnd = float.Parse(xmlNode.SelectSingleNode(Key_AngleEnd).InnerText, cultureInfo);
			arcRadiusMultipler = float.Parse(xmlNode.SelectSingleNode(Key_ArcRadiusMultipler).InnerText, cultureInfo);
			lineLength = float.Parse(xmlNode.SelectSingleNode(Key_LineLength).InnerText, cultureInfo);
			valueVisible = Boolean.Parse(xmlNode.SelectSingleNode(Key_ValueVisible).InnerText);
		}
	}
}

/*
 * Extends the needle style with a knob. Its radius and border width go into the same Needle XML
 * element as the base attributes, while the knob colours are only set and are not saved. Both XML
 * methods override the base versions and reuse the base attribute writer and reader.
 */
using System.Globalization;
using System.Xml;

using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal class SGaugeRadialNeedleStyle : SGaugeNeedleStyle
	{
		#region Fields

		private float knobRadius;
		private float knobBorderWidth;
		private UIColor knobColor;
		private UIColor knobBorderColor;

		#endregion


		#region Properties

		internal float KnobRadius
		{
			get { return this.knobRadius; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.knobRadius = value; }
		}

		internal float KnobBorderWidth
		{
			get { return this.knobBorderWidth; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.knobBorderWidth = value; }
		}

		internal UIColor KnobColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.knobColor = value; }
		}

		internal UIColor KnobBorderColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.knobBorderColor = value; }
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			// The base needle's attributes, then the knob's, in one Needle element.
			writer.WriteStartElement("Needle");
			this.WriteNeedleAttributes(writer, cultureInfo);
			writer.WriteAttributeString("KnobRadius", knobRadius.ToString(cultureInfo));
			writer.WriteAttributeString("KnobBorderWidth", knobBorderWidth.ToString(cultureInfo));

			writer.WriteEndElement();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			// The base reads the shared attributes first; the same Needle node is then looked up
			// again for the knob values, so all of them come from one element.
			base.FromXml(xmlNode, cultureInfo);
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::Needle");
			this.knobRadius = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "KnobRadius", cultureInfo);
			this.knobBorderWidth = (float)GeneralUtilities.GetXmlAttributeDoubleValue(node, "KnobBorderWidth", cultureInfo);
		}

		#endregion
	}
}

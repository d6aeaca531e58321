/*
 * Holds a digital gauge's style on top of the shared title and decimals settings, clones it, and
 * writes and reads it as XML. Setting Style raises ConfigurationChanged, which DigitalGaugeView
 * answers by dropping its cached background and redrawing.
 */
using System;
using System.Xml;
using System.Globalization;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications.Gauges
{
    class DigitalGaugeConfiguration : GaugeConfiguration
    {
        SGaugeDigitalStyle style;

        internal DigitalGaugeConfiguration(SGaugeDigitalStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// Defaults to the built-in dark style.
        /// </summary>
        internal DigitalGaugeConfiguration() : this(new SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle.Dark))
        {
        }

        public SGaugeDigitalStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
                ChangesMade();
            }
        }

        /// <summary>
        /// The clone copies style, titles and decimals but none of the ConfigurationChanged
        /// subscribers.
        /// </summary>
        public override GaugeConfiguration Clone()
        {
            DigitalGaugeConfiguration other = new DigitalGaugeConfiguration(style);
            CopyTo(other);
            return other;
        }

        // for reading and writing configurations
        public override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("DigitalConfiguration");

            writer.WriteStartElement("Style");
            writer.WriteValue((int)style);
            writer.WriteEndElement();

            base.ToXml(writer, cultureInfo);

            writer.WriteEndElement();
        }

        public override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            // Expects xmlNode to be the DigitalConfiguration element, with Style beside the base
            // class's elements; reading raises no change event.
            style = (SGaugeDigitalStyle)Int32.Parse(xmlNode.SelectSingleNode("Style").InnerText, cultureInfo);

            base.FromXml(xmlNode, cultureInfo);
        }
    }
}

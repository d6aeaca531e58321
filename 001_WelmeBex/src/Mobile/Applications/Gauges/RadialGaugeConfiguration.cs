/*
 * Settings for a radial gauge, namely style, value multiplier and the minimum and maximum of its
 * scale, on top of the shared titles and decimals. Their setters raise ConfigurationChanged, while
 * Clone and FromXml assign the fields directly and raise nothing. ToXml wraps all settings in a
 * DialConfiguration element, which FromXml expects as its node.
 */
using System;
using System.Xml;
using System.Globalization;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications.Gauges
{
    partial class RadialGaugeConfiguration : GaugeConfiguration
    {
        /// <summary>
        /// Written and read as an int.
        /// </summary>
        ValueMultiplier valueMultiplier;
        double minValue;
        double maxValue;
        SGaugeRadialStyle style;

        internal RadialGaugeConfiguration(SGaugeRadialStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// Defaults to the built-in dark style.
        /// </summary>
        internal RadialGaugeConfiguration() : this(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark))
        {
        }

        internal ValueMultiplier ValueMultiplier
        {
            set
            {
                valueMultiplier = value;
                ChangesMade();
            }
        }

        /// <summary>
        /// The factor the values are shown with (see <see cref="ValueMultiplier"/>).
        /// </summary>
        internal double Multiplier
        {
            // The double is truncated to an int before the cast, so 2.9 selects the same member as
            // 2.
            set { ValueMultiplier = (ValueMultiplier)(int)value; }
        }

        /// <summary>
        /// Whether the gauge shows its values in the preferred (SI) units.
        /// </summary>
        internal bool UsePreferredUnits { get; set; }

        internal double MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                ChangesMade();
            }
        }
        internal double MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                ChangesMade();
            }
        }

        public SGaugeRadialStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                ChangesMade();
            }
        }

        /// <summary>
        /// UsePreferredUnits is not copied, so a clone has it false.
        /// </summary>
        public override GaugeConfiguration Clone()
        {
            RadialGaugeConfiguration other = new RadialGaugeConfiguration(style);
            other.valueMultiplier = valueMultiplier;
            other.minValue = minValue;
            other.maxValue = maxValue;
            CopyTo(other);
            return other;
        }

        // for reading and writing configurations
        public override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("DialConfiguration");

            writer.WriteStartElement("Style");
            // Style and multiplier are stored as ints, written with XML formatting and read back
            // with Int32.Parse in the given culture.
            writer.WriteValue((int)style);
            writer.WriteEndElement();

            writer.WriteStartElement("ValueMultiplier");
            writer.WriteValue((int)valueMultiplier);
            writer.WriteEndElement();

            writer.WriteStartElement("MinValue");
            // Written with WriteValue, which uses XML number formatting and not the culture passed
            // in; it is read back with XmlConvert using the same formatting.
            writer.WriteValue(minValue);
            writer.WriteEndElement();

            writer.WriteStartElement("MaxValue");
            writer.WriteValue(maxValue);
            writer.WriteEndElement();

            base.ToXml(writer, cultureInfo);

            writer.WriteEndElement();
        }

        public override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            style = (SGaugeRadialStyle)Int32.Parse(xmlNode.SelectSingleNode("Style").InnerText, cultureInfo);

            valueMultiplier = (ValueMultiplier)Int32.Parse(xmlNode.SelectSingleNode("ValueMultiplier").InnerText, cultureInfo);

            // XmlConvert reads the culture-independent form that WriteValue wrote, such as
            // "-40.5", whatever the device culture.
            minValue = XmlConvert.ToDouble(xmlNode.SelectSingleNode("MinValue").InnerText);
            maxValue = XmlConvert.ToDouble(xmlNode.SelectSingleNode("MaxValue").InnerText);

            // The base fields are read last, from the same node.
            base.FromXml(xmlNode, cultureInfo);
        }
    }
}

/*
 * Base settings shared by all gauge kinds: two titles and a decimals choice that yields a numeric
 * format string. Subclasses clone themselves with CopyTo for these fields and write their own XML
 * element around the elements ToXml adds here. ChangesMade raises ConfigurationChanged for
 * listeners such as gauge views; the setters in this class do not call it.
 */
using System;
using System.Xml;
using System.Globalization;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications.Gauges
{
    abstract partial class GaugeConfiguration : IXmlWritable
    {
        /// <summary>
        /// Each gauge kind returns a copy of its own type with these shared settings copied.
        /// </summary>
        public abstract GaugeConfiguration Clone();

        string title1;
        string title2;

        NumberOfDecimals numDecimals;

        /// <summary>
        /// Setting a title raises no change event, so a view shows it only after its own redraw.
        /// </summary>
        internal string Title1
        {
            get
            {
                return title1;
            }
            set
            {
                title1 = value;
            }
        }
        internal string Title2
        {
            get
            {
                return title2;
            }
            set
            {
                title2 = value;
            }
        }
        /// <summary>
        /// The lowest value the gauge shows.
        /// </summary>
        internal virtual double MinimumValue { get; set; }

        /// <summary>
        /// The highest value the gauge shows.
        /// </summary>
        internal virtual double MaximumValue { get; set; }

        internal NumberOfDecimals NumDecimals
        {
            get
            {
                return numDecimals;
            }
            set
            {
                numDecimals = value;
            }
        }

        /// <summary>
        /// Maps the decimals setting to a composite format, for example One formats 12.345
        /// as "12.3".
        /// </summary>
        internal string FormatString
        {
            get
            {
                if (numDecimals == NumberOfDecimals.Zero)
                {
                    return "{0:0}";
                }
                if (numDecimals == NumberOfDecimals.One)
                {
                    return "{0:0.0}";
                }
                if (numDecimals == NumberOfDecimals.Two)
                {
                    return "{0:0.00}";
                }
                if (numDecimals == NumberOfDecimals.Three)
                {
                    return "{0:0.000}";
                }

                // should never get here
                return "";
            }
        }

        /// <summary>
        /// Subclass setters call this to notify ConfigurationChanged subscribers.
        /// </summary>
        internal void ChangesMade()
        {
            OnConfigurationChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Copies the fields directly, so no change event fires on other.
        /// </summary>
        protected void CopyTo(GaugeConfiguration other)
        {
            other.numDecimals = numDecimals;
            other.title1 = title1;
            other.title2 = title2;
        }

        internal event EventHandler ConfigurationChanged;
        void OnConfigurationChanged(EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, e);
        }

        // for reading and writing configurations

        public virtual void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            // Written inside whatever element the subclass has opened, before the subclass closes
            // it.
            writer.WriteStartElement("Title1");
            writer.WriteValue(title1);
            writer.WriteEndElement();

            writer.WriteStartElement("Title2");
            writer.WriteValue(title2);
            writer.WriteEndElement();

            writer.WriteStartElement("Decimals");
            writer.WriteValue((int)numDecimals);
            writer.WriteEndElement();
        }

        public virtual void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            // xmlNode must hold Title1, Title2 and Decimals as direct children; Decimals is parsed
            // as an int in the given culture and cast to NumberOfDecimals.
            title1 = xmlNode.SelectSingleNode("Title1").InnerText;
            title2 = xmlNode.SelectSingleNode("Title2").InnerText;

            numDecimals = (NumberOfDecimals)Int32.Parse(xmlNode.SelectSingleNode("Decimals").InnerText, cultureInfo);
        
        }
    }
}

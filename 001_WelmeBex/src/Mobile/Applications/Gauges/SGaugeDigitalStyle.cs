using System.Runtime.CompilerServices;
using System.Globalization;
using System.Xml;

namespace  WelmeBex.Mobile.Applications.Gauges
{
    /// <summary>
    /// Digital gauge style: only the frame part is saved and loaded.
    /// </summary>
    internal class SGaugeDigitalStyle : SGaugeStyle
    {
        static internal readonly string FileExtension;

        SGaugeDigitalFrameStyle frame;

        internal SGaugeDigitalStyle()
        {
        }

        internal SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle style)
        {
            SetStyle(style);
        }

        protected override string FileVersion
        {
            get { return "1.0"; }
        }

        internal SGaugeDigitalFrameStyle Frame
        {
            set { frame = value; }
        }

        /// <summary>
        /// Starts and ends the whole document around the frame, so the writer must be fresh and
        /// frame must be set.
        /// </summary>
        internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartDocument();

            writer.WriteStartElement("root");
            writer.WriteAttributeString("version", FileVersion);

            frame.ToXml(writer, cultureInfo);

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }

        internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            frame = new SGaugeDigitalFrameStyle();
            frame.FromXml(xmlNode, cultureInfo);
        }

        internal void SetStyle(SGaugeDigitalBuiltInStyle style)
        {
            base.SetStyle(style);
        }
    }
}

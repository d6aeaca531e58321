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

        /// <summary>
        /// The folder of these templates under the application data folder, with its separator.
        /// </summary>
        internal const string TEMPLATE_PATH = "GaugeTemplates/Digital/";

        /// <summary>
        /// The ending of these template files.
        /// </summary>
        internal const string TEMPLATE_SUFFIX = ".xml";

        SGaugeDigitalFrameStyle frame;

        internal SGaugeDigitalStyle()
        {
        }

        internal SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle style)
        {
            SetStyle(style);
        }

        protected override SGaugeStyle CreateNew()
        {
            return new SGaugeDigitalStyle();
        }

        protected override string FileVersion
        {
            get { return "1.0"; }
        }

        internal SGaugeDigitalFrameStyle Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        /// <summary>
        /// Writes the "root" element around the frame, inside the document that Save starts;
        /// frame must be set.
        /// </summary>
        internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("root");
            writer.WriteAttributeString("version", FileVersion);

            frame.ToXml(writer, cultureInfo);

            writer.WriteEndElement();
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

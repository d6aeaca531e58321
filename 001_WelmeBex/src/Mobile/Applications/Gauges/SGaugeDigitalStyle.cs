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

        /// <summary>
        /// The built-in styles that the digital gauge draws in their own way.
        /// </summary>
        internal const SGaugeDigitalBuiltInStyle SGaugeDigitalStyle_Retro = SGaugeDigitalBuiltInStyle.Retro;
        internal const SGaugeDigitalBuiltInStyle SGaugeDigitalStyle_Bubble = SGaugeDigitalBuiltInStyle.Bubble;

        /// <summary>
        /// The built-in style the style started as.
        /// </summary>
        public static implicit operator SGaugeDigitalBuiltInStyle(SGaugeDigitalStyle style)
        {
            return (SGaugeDigitalBuiltInStyle)style.builtInStyle;
        }

        /// <summary>
        /// The number of the built-in style the style started as.
        /// </summary>
        public static explicit operator int(SGaugeDigitalStyle style)
        {
            return style.builtInStyle;
        }

        /// <summary>
        /// The built-in style of that number.
        /// </summary>
        public static explicit operator SGaugeDigitalStyle(int style)
        {
            return new SGaugeDigitalStyle((SGaugeDigitalBuiltInStyle)style);
        }
    }
}

using System;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Xml;

namespace WelmeBex.Mobile.Applications.Gauges
{
    /// <summary>
    /// Full radial gauge style: axis, needle, frame, ranges and a bold-font flag, saved as a single
    /// XML document.
    /// </summary>
    internal class SGaugeRadialStyle : SGaugeStyle
    {
        static internal readonly string FileExtension;

        /// <summary>
        /// The folder of these templates under the application data folder, with its separator.
        /// </summary>
        internal const string TEMPLATE_PATH = "GaugeTemplates/Radial/";

        /// <summary>
        /// The ending of these template files.
        /// </summary>
        internal const string TEMPLATE_SUFFIX = ".xml";

        SGaugeAxisStyle axis;
        SGaugeRadialNeedleStyle needle;
        SGaugeRadialFrameStyle frame;
        SGaugeRangeStyle range;

        bool useBoldFont;

        internal SGaugeRadialStyle()
        {
        }

        internal SGaugeRadialStyle(SGaugeRadialBuiltInStyle style)
        {
            SetStyle(style);
        }

        protected override SGaugeStyle CreateNew()
        {
            return new SGaugeRadialStyle();
        }

        protected override string FileVersion
        {
            get { return "1.0"; }
        }

        internal SGaugeAxisStyle Axis
        {
            get { return axis; }
            set { axis = value; }
        }

        internal SGaugeRadialNeedleStyle Needle
        {
            get { return needle; }
            set { needle = value; }
        }

        internal SGaugeRadialFrameStyle Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        internal SGaugeRangeStyle Range
        {
            get { return range; }
            set { range = value; }
        }

        internal bool UseBoldFont
        {
            get { return useBoldFont; }
            set { useBoldFont = value; }
        }

        /// <summary>
        /// Writes the "root" element inside the document that Save starts; the parts are written
        /// in order axis, needle, frame, ranges, custom. All four parts must be set first.
        /// </summary>
        internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("root");
            writer.WriteAttributeString("version", FileVersion);

            axis.ToXml(writer, cultureInfo);
            needle.ToXml(writer, cultureInfo);
            frame.ToXml(writer, cultureInfo);
            range.ToXml(writer, cultureInfo);

            writer.WriteStartElement("custom");
            writer.WriteElementString("bold_font", useBoldFont ? "true" : "false");
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// New part objects each load, so nothing carries over from an earlier style. Every part
        /// reads from the same node by element name, so the node should be the document root.
        /// </summary>
        internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            axis = new SGaugeAxisStyle();
            axis.FromXml(xmlNode, cultureInfo);
            needle = new SGaugeRadialNeedleStyle();
            needle.FromXml(xmlNode, cultureInfo);
            frame = new SGaugeRadialFrameStyle();
            frame.FromXml(xmlNode, cultureInfo);
            range = new SGaugeRangeStyle();
            range.FromXml(xmlNode, cultureInfo);

            // "bold_font" sits inside "custom" when saved and is found by name from the root node.
            useBoldFont = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "bold_font");
        }

        internal void SetStyle(SGaugeRadialBuiltInStyle style)
        {
            base.SetStyle(style);
        }

        /// <summary>
        /// The number of the built-in style the style started as.
        /// </summary>
        public static explicit operator int(SGaugeRadialStyle style)
        {
            return style.builtInStyle;
        }

        /// <summary>
        /// The built-in style of that number.
        /// </summary>
        public static explicit operator SGaugeRadialStyle(int style)
        {
            return new SGaugeRadialStyle((SGaugeRadialBuiltInStyle)style);
        }
    }
}

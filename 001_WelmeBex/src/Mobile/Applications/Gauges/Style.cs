/*
 * Holds the style parts that gauges read and moves them to and from XML. There is a frame part
 * with colours, gradients, glass, bevel and text placement, plus radial and digital frame
 * variants. There is also a range part with a list of coloured value bands and the ring and fill
 * settings, and a class for a single band. Each ToXml writes a fixed set of child elements, and
 * each FromXml reads the same names from the node it is given. Colours go through GeneralUtilities
 * and numbers through the supplied culture, so reading and writing must use the same culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges
{
    /// <summary>
    /// Property bag for the frame. Fields keep their default values (null colours, zero numbers)
    /// until FromXml or the setters fill them.
    /// </summary>
    internal class SGaugeFrameStyle
    {
        /// <summary>
        /// Inner and outer colours of the front gradient. The arc gauge paints the rim with them in
        /// one order and the face in the other.
        /// </summary>
        UIColor innerBackgroundColor;
        internal UIColor InnerBackgroundColor
        {
            get { return innerBackgroundColor; }
            set { innerBackgroundColor = value; }
        }

        UIColor outerBackgroundColor;
        internal UIColor OuterBackgroundColor
        {
            get { return outerBackgroundColor; }
            set { outerBackgroundColor = value; }
        }

        float backgroundGradientRadius;
        internal float BackgroundGradientRadius
        {
            get { return backgroundGradientRadius; }
            set { backgroundGradientRadius = value; }
        }

        /// <summary>
        /// Colour pair and radius of the second gradient, which the arc gauge paints over the face
        /// from drawRim.
        /// </summary>
        UIColor innerBackgroundBackColor;
        internal UIColor InnerBackgroundBackColor
        {
            get { return innerBackgroundBackColor; }
            set { innerBackgroundBackColor = value; }
        }

        UIColor outerBackgroundBackColor;
        internal UIColor OuterBackgroundBackColor
        {
            get { return outerBackgroundBackColor; }
            set { outerBackgroundBackColor = value; }
        }

        float backgroundBackGradientRadius;
        internal float BackgroundBackGradientRadius
        {
            get { return backgroundBackGradientRadius; }
            set { backgroundBackGradientRadius = value; }
        }

        bool glassEffect;
        internal bool GlassEffect
        {
            get { return glassEffect; }
            set { glassEffect = value; }
        }

        /// <summary>
        /// Fill colour of the shape that the arc gauge draws as the glass overlay.
        /// </summary>
        UIColor glassColor;
        internal UIColor GlassColor
        {
            get { return glassColor; }
            set { glassColor = value; }
        }

        float bevelWidth;
        internal float BevelWidth
        {
            get { return bevelWidth; }
            set { bevelWidth = value; }
        }

        float bevelFlatness;
        internal float BevelFlatness
        {
            get { return bevelFlatness; }
            set { bevelFlatness = value; }
        }

        UIColor bevelColor1;
        internal UIColor BevelColor1
        {
            get { return bevelColor1; }
            set { bevelColor1 = value; }
        }

        UIColor bevelColor2;
        internal UIColor BevelColor2
        {
            get { return bevelColor2; }
            set { bevelColor2 = value; }
        }

        UIColor titleColor;
        internal UIColor TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; }
        }

        /// <summary>
        /// Title font multiplier. The arc gauge multiplies it, and both title offsets, by a font
        /// scale derived from the view height.
        /// </summary>
        float titleFontScale;
        internal float TitleFontScale
        {
            get { return titleFontScale; }
            set { titleFontScale = value; }
        }

        float titlePosition;
        internal float TitlePosition
        {
            get { return titlePosition; }
            set { titlePosition = value; }
        }

        float titleHorizontalPosition;
        internal float TitleHorizontalPosition
        {
            get { return titleHorizontalPosition; }
            set { titleHorizontalPosition = value; }
        }

        /// <summary>
        /// The units settings have setters only. Outside this class they are set, and here they are
        /// read back only by ToXml.
        /// </summary>
        UIColor unitsColor;
        internal UIColor UnitsColor
        {
            set { unitsColor = value; }
        }

        float unitsFontScale;
        internal float UnitsFontScale
        {
            set { unitsFontScale = value; }
        }

        float unitsPosition;
        internal float UnitsPosition
        {
            set { unitsPosition = value; }
        }

        float unitsHorizontalPosition;
        internal float UnitsHorizontalPosition
        {
            set { unitsHorizontalPosition = value; }
        }

        UIColor valueColor;
        internal UIColor ValueColor
        {
            get { return valueColor; }
            set { valueColor = value; }
        }

        /// <summary>
        /// Value text multiplier and offsets, scaled by the arc gauge in the same way as the title
        /// settings.
        /// </summary>
        float valueFontScale;
        internal float ValueFontScale
        {
            get { return valueFontScale; }
            set { valueFontScale = value; }
        }

        float valuePosition;
        internal float ValuePosition
        {
            get { return valuePosition; }
            set { valuePosition = value; }
        }

        float valueHorizontalPosition;
        internal float ValueHorizontalPosition
        {
            get { return valueHorizontalPosition; }
            set { valueHorizontalPosition = value; }
        }

        internal SGaugeFrameStyle()
        {
        }

        /// <summary>
        /// The pointer of an arc gauge's frame points to the round end of the arc.
        /// </summary>
        internal const PointerLocation PointerLocationPointToRoundEnd = PointerLocation.PointToRoundEnd;

        /// <summary>
        /// The version of the part's file form.
        /// </summary>
        internal string FileVersion
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// The name of the element the part is written as.
        /// </summary>
        internal string XmlNodeName
        {
            get { return "frame"; }
        }

        /// <summary>
        /// Writes one frame element. Colours go through GetXmlColorString and numbers through
        /// ToString with cultureInfo. For example, 0.5 under a culture with a comma decimal
        /// separator is written as "0,5", which is why FromXml needs the same culture.
        /// </summary>
        internal virtual void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("frame");

            string innerBackgroundColorString;
            string outerBackgroundColorString;
            innerBackgroundColor.GetXmlColorString(out innerBackgroundColorString);
            outerBackgroundColor.GetXmlColorString(out outerBackgroundColorString);
            writer.WriteElementString("background_color1", innerBackgroundColorString);
            writer.WriteElementString("background_color2", outerBackgroundColorString);
            writer.WriteElementString("background_radius", backgroundGradientRadius.ToString(cultureInfo));

            string innerBackgroundBackColorString;
            string outerBackgroundBackColorString;
            innerBackgroundBackColor.GetXmlColorString(out innerBackgroundBackColorString);
            outerBackgroundBackColor.GetXmlColorString(out outerBackgroundBackColorString);
            writer.WriteElementString("background_back_color1", innerBackgroundBackColorString);
            writer.WriteElementString("background_back_color2", outerBackgroundBackColorString);
            writer.WriteElementString("background_back_radius", backgroundBackGradientRadius.ToString(cultureInfo));

            // Booleans are written as the literals true and false.
            writer.WriteElementString("glass", glassEffect ? "true" : "false");

            string glassColorString;
            glassColor.GetXmlColorString(out glassColorString);
            writer.WriteElementString("glass_color", glassColorString);

            writer.WriteElementString("bevel_width", bevelWidth.ToString(cultureInfo));
            writer.WriteElementString("bevel_flatness", bevelFlatness.ToString(cultureInfo));

            string bevelColor1String;
            string bevelColor2String;
            bevelColor1.GetXmlColorString(out bevelColor1String);
            bevelColor2.GetXmlColorString(out bevelColor2String);
            writer.WriteElementString("bevel_color1", bevelColor1String);
            writer.WriteElementString("bevel_color2", bevelColor2String);

            string titleColorString;
            titleColor.GetXmlColorString(out titleColorString);
            writer.WriteElementString("title_color", titleColorString);
            writer.WriteElementString("title_size", titleFontScale.ToString(cultureInfo));
            writer.WriteElementString("title_pos_vert", titlePosition.ToString(cultureInfo));
            writer.WriteElementString("title_pos_horiz", titleHorizontalPosition.ToString(cultureInfo));

            string unitsColorString;
            unitsColor.GetXmlColorString(out unitsColorString);
            writer.WriteElementString("units_color", unitsColorString);
            writer.WriteElementString("units_size", unitsFontScale.ToString(cultureInfo));
            writer.WriteElementString("units_pos_vert", unitsPosition.ToString(cultureInfo));
            writer.WriteElementString("units_pos_horiz", unitsHorizontalPosition.ToString(cultureInfo));

            string valueColorString;
            valueColor.GetXmlColorString(out valueColorString);
            writer.WriteElementString("value_color", valueColorString);
            writer.WriteElementString("value_size", valueFontScale.ToString(cultureInfo));
            writer.WriteElementString("value_pos_vert", valuePosition.ToString(cultureInfo));
            writer.WriteElementString("value_pos_horiz", valueHorizontalPosition.ToString(cultureInfo));

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads each field by its element name. The style classes hand the same root node to every
        /// part, and each part picks out its own element names from it.
        /// </summary>
        internal virtual void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            innerBackgroundColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "background_color1");
            outerBackgroundColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "background_color2");
            backgroundGradientRadius = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "background_radius", cultureInfo);
            innerBackgroundBackColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "background_back_color1");
            outerBackgroundBackColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "background_back_color2");
            backgroundBackGradientRadius = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "background_back_radius", cultureInfo);
            glassEffect = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "glass");
            glassColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "glass_color");
            bevelWidth = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "bevel_width", cultureInfo);
            bevelFlatness = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "bevel_flatness", cultureInfo);
            bevelColor1 = GeneralUtilities.GetXmlNodeColor(xmlNode, "bevel_color1");
            bevelColor2 = GeneralUtilities.GetXmlNodeColor(xmlNode, "bevel_color2");
            titleColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "title_color");
            titleFontScale = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "title_size", cultureInfo);
            titlePosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "title_pos_vert", cultureInfo);
            titleHorizontalPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "title_pos_horiz", cultureInfo);
            unitsColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "units_color");
            unitsFontScale = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "units_size", cultureInfo);
            unitsPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "units_pos_vert", cultureInfo);
            unitsHorizontalPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "units_pos_horiz", cultureInfo);
            valueColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "value_color");
            valueFontScale = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "value_size", cultureInfo);
            valuePosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "value_pos_vert", cultureInfo);
            valueHorizontalPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "value_pos_horiz", cultureInfo);
        }
    }

    // Radial

    internal class SGaugeRadialFrameStyle : SGaugeFrameStyle
    {
        /// <summary>
        /// Start and end angle of the radial frame, each stored as a float and written with the
        /// caller's culture.
        /// </summary>
        float angleStart;
        internal float AngleStart
        {
            get { return angleStart; }
            set { angleStart = value; }
        }

        float angleEnd;
        internal float AngleEnd
        {
            get { return angleEnd; }
            set { angleEnd = value; }
        }

        /// <summary>
        /// Setter only. Outside this class the flag is set, and here it is read back only by ToXml.
        /// </summary>
        bool valueVisible;
        internal bool ValueVisible
        {
            set { valueVisible = value; }
        }

        bool minMaxVisible;
        internal bool MinMaxVisible
        {
            get { return minMaxVisible; }
            set { minMaxVisible = value; }
        }

        /// <summary>
        /// A null colour means the marker is hidden. Only whether a colour is present is persisted,
        /// not the colour itself.
        /// </summary>
        UIColor minColor;
        internal UIColor MinColor
        {
            get { return minColor; }
            set { minColor = value; }
        }

        UIColor maxColor;
        internal UIColor MaxColor
        {
            get { return maxColor; }
            set { maxColor = value; }
        }

        internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            // The base call closes the frame element. These six elements are therefore written
            // after it, as siblings inside the enclosing element, not inside frame.
            base.ToXml(writer, cultureInfo);

            writer.WriteElementString("angle_start", angleStart.ToString(cultureInfo));
            writer.WriteElementString("angle_end", angleEnd.ToString(cultureInfo));
            writer.WriteElementString("min_max_visible", minMaxVisible ? "true" : "false");
            writer.WriteElementString("value_visible", valueVisible ? "true" : "false");
            writer.WriteElementString("color_visible_min", minColor != null ? "true" : "false");
            writer.WriteElementString("color_visible_max", maxColor != null ? "true" : "false");
        }

        internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            base.FromXml(xmlNode, cultureInfo);
            angleStart = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "angle_start", cultureInfo);
            angleEnd = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "angle_end", cultureInfo);
            minMaxVisible = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "min_max_visible");
            valueVisible = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "value_visible");
            bool minColorVisible = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "color_visible_min");
            // A true flag brings back a fixed colour, purple for min and white for max. Any other
            // colour set before saving therefore comes back as that fixed colour.
            minColor = minColorVisible ? UIColor.Purple : null;
            bool maxColorVisible = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "color_visible_max");
            maxColor = maxColorVisible ? UIColor.White : null;
        }
    }

    // Digital

    internal class SGaugeDigitalFrameStyle : SGaugeFrameStyle
    {
        /// <summary>
        /// Reads only the shared frame fields. Writing uses the inherited ToXml unchanged.
        /// </summary>
        internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            base.FromXml(xmlNode, cultureInfo);
        }
    }

    // Range

    internal class SGaugeRangeStyle
    {
        /// <summary>
        /// Replaced with a fresh list by every FromXml call. The setter is private, so callers
        /// change bands through the list itself.
        /// </summary>
        List<SGaugeRange> ranges;
        internal List<SGaugeRange> Ranges
        {
            get { return this.ranges; }
            private set { this.ranges = value; }
        }

        /// <summary>
        /// Distances inward from the face radius, multiplied by the view scale, for the inner and
        /// outer edges of the band ring. A larger position gives a smaller radius.
        /// </summary>
        float rangeInnerPosition;
        internal float RangeInnerPosition
        {
            get { return rangeInnerPosition; }
            set { rangeInnerPosition = value; }
        }

        float rangeOuterPosition;
        internal float RangeOuterPosition
        {
            get { return rangeOuterPosition; }
            set { rangeOuterPosition = value; }
        }

        /// <summary>
        /// Outline width of every band, also multiplied by the view scale when drawn.
        /// </summary>
        float rangeBorderWidth;
        internal float RangeBorderWidth
        {
            get { return rangeBorderWidth; }
            set { rangeBorderWidth = value; }
        }

        UIColor rangeBorderColor;
        internal UIColor RangeBorderColor
        {
            get { return rangeBorderColor; }
            set { rangeBorderColor = value; }
        }

        /// <summary>
        /// When true, the band that holds the current value is painted with FillColor and a
        /// FillBorderWidth outline instead of its own colour, and the arc gauge redraws its cached
        /// background when that band changes.
        /// </summary>
        bool fillEnabled;
        internal bool FillEnabled
        {
            get { return fillEnabled; }
            set { fillEnabled = value; }
        }

        /// <summary>
        /// Fill positions have setters only. Outside this class they are set, and here they are
        /// read back only by ToXml.
        /// </summary>
        float fillInnerPosition;
        internal float FillInnerPosition
        {
            set { fillInnerPosition = value; }
        }

        float fillOuterPosition;
        internal float FillOuterPosition
        {
            set { fillOuterPosition = value; }
        }

        UIColor fillColor;
        internal UIColor FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        float fillBorderWidth;
        internal float FillBorderWidth
        {
            get { return fillBorderWidth; }
            set { fillBorderWidth = value; }
        }

        UIColor fillBorderColor;
        internal UIColor FillBorderColor
        {
            get { return fillBorderColor; }
            set { fillBorderColor = value; }
        }

        internal SGaugeRangeStyle()
        {
        }

        /// <summary>
        /// The version of the part's file form.
        /// </summary>
        internal string FileVersion
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// The name of the element the part is written as.
        /// </summary>
        internal string XmlNodeName
        {
            get { return "ranges"; }
        }

        /// <summary>
        /// Writes each band as a nested range element first, then the ring and fill settings, all
        /// inside one ranges element.
        /// </summary>
        internal virtual void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("ranges");

            foreach (SGaugeRange range in Ranges)
            {
                range.ToXml(writer, cultureInfo);
            }

            string rangeBorderColorString;
            rangeBorderColor.GetXmlColorString(out rangeBorderColorString);

            string fillColorString;
            fillColor.GetXmlColorString(out fillColorString);
            string fillBorderColorString;
            fillBorderColor.GetXmlColorString(out fillBorderColorString);

            writer.WriteElementString("ranges_inner_pos", rangeInnerPosition.ToString(cultureInfo));
            writer.WriteElementString("ranges_outer_pos", rangeOuterPosition.ToString(cultureInfo));
            writer.WriteElementString("range_border_width", rangeBorderWidth.ToString(cultureInfo));
            writer.WriteElementString("range_border_color", rangeBorderColorString);
            writer.WriteElementString("fill_enabled", fillEnabled ? "true" : "false");
            writer.WriteElementString("fill_inner_pos", fillInnerPosition.ToString(cultureInfo));
            writer.WriteElementString("fill_outer_pos", fillOuterPosition.ToString(cultureInfo));
            writer.WriteElementString("fill_color", fillColorString);
            writer.WriteElementString("fill_border_width", fillBorderWidth.ToString(cultureInfo));
            writer.WriteElementString("fill_border_color", fillBorderColorString);

            writer.WriteEndElement();
        }

        internal virtual void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            // A new list each time, so reading twice does not duplicate bands.
            Ranges = new List<SGaugeRange>();

            // ".//range" matches every element named exactly range anywhere under xmlNode, in
            // document order. Band order on screen and in fillBandsDiffer therefore follows the
            // file. With no matches, Ranges stays empty and no bands are drawn.
            foreach (XmlNode rangeNode in xmlNode.SelectNodes(".//range"))
            {
                SGaugeRange range = new SGaugeRange();
                range.FromXml(rangeNode, cultureInfo);

                Ranges.Add(range);
            }

            rangeInnerPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "ranges_inner_pos", cultureInfo);
            rangeOuterPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "ranges_outer_pos", cultureInfo);
            rangeBorderWidth = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "range_border_width", cultureInfo);
            rangeBorderColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "range_border_color");
            fillEnabled = GeneralUtilities.GetXmlNodeBooleanValue(xmlNode, "fill_enabled");
            fillInnerPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "fill_inner_pos", cultureInfo);
            fillOuterPosition = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "fill_outer_pos", cultureInfo);
            fillColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "fill_color");
            fillBorderWidth = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "fill_border_width", cultureInfo);
            fillBorderColor = GeneralUtilities.GetXmlNodeColor(xmlNode, "fill_border_color");
        }
    }

    /// <summary>
    /// One coloured value band. Where the arc gauge tests a value against it, both bounds are
    /// inclusive, and the band is drawn from the MinValue angle to the MaxValue angle.
    /// </summary>
    internal class SGaugeRange
    {
        float minValue;
        internal float MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        float maxValue;
        internal float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        UIColor color;
        internal UIColor Color
        {
            get { return color; }
            set { color = value; }
        }

        internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            // Bounds use the caller's culture. For example, 12.5 becomes "12,5" under a culture
            // with a comma decimal separator.
            writer.WriteStartElement("range");
            writer.WriteElementString("range_min", minValue.ToString(cultureInfo));
            writer.WriteElementString("range_max", maxValue.ToString(cultureInfo));

            string colorString;
            color.GetXmlColorString(out colorString);
            writer.WriteElementString("range_color", colorString);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads one "range" element as ToXml writes it.
        /// </summary>
        internal void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            // Looks names up relative to the single range node that the range style's FromXml
            // passes in, so each band reads only its own values.
            minValue = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "range_min", cultureInfo);
            maxValue = (float)GeneralUtilities.GetXmlNodeDoubleValue(xmlNode, "range_max", cultureInfo);
            color = GeneralUtilities.GetXmlNodeColor(xmlNode, "range_color");
        }
    }
}

/*
 * Arc gauge style made of axis, frame and range sub-styles plus the base style fields. ToXml
 * writes the base fields and then each sub-style. FromXml finds each sub-style's node by that
 * sub-style's XmlNodeName and fills it in place. The built-in constructor fills the sub-styles
 * through SetStyle. The parameterless constructor leaves them null, so they have to be assigned
 * before FileVersion, ToXml or FromXml is used.
 */
using System;
using System.Xml;
using System.Globalization;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal class SGaugeArcStyle : SGaugeStyle
	{
		internal static readonly string FileExtension;

		SGaugeAxisStyle axis;
		SGaugeArcFrameStyle frame;
		SGaugeRangeStyle range;

		internal SGaugeArcStyle()
		{
		}

		internal SGaugeArcStyle(SGaugeArcBuiltInStyle style)
		{
			SetStyle(style);
		}

		/// <summary>
		/// Returns an instance whose axis, frame and range are still null.
		/// </summary>
		protected override SGaugeStyle CreateNew()
		{
			return new SGaugeArcStyle();
		}

		/// <summary>
		/// Whether the title and value are written in bold.
		/// </summary>
		internal bool UseBoldFont { get; set; }

		protected override string FileVersion
		{
			// Joins the base version with each sub-style's version, so a change in any sub-style's
			// version changes this string.
			get { return base.FileVersion + axis.FileVersion + frame.FileVersion + range.FileVersion; }
		}

		internal SGaugeAxisStyle Axis
		{
			get { return this.axis; }
			set { this.axis = value; }
		}

		internal SGaugeArcFrameStyle Frame
		{
			get { return this.frame; }
			set { this.frame = value; }
		}

		internal SGaugeRangeStyle Range
		{
			get { return this.range; }
			set { this.range = value; }
		}

		//These functions are required because the built in ones for IsDirty, Save, Load only work for direct
		//children of the object being edited, not 2nd level stuff like from Axis.
		internal override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			base.ToXml(writer, cultureInfo);
			axis.ToXml(writer, cultureInfo);
			frame.ToXml(writer, cultureInfo);
			range.ToXml(writer, cultureInfo);
		}

		internal override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			base.FromXml(xmlNode, cultureInfo);
			// Needs existing sub-style objects, because each one gives the node name used to find
			// its own element.
			axis.FromXml(xmlNode.SelectSingleNode(axis.XmlNodeName), cultureInfo);
			frame.FromXml(xmlNode.SelectSingleNode(frame.XmlNodeName), cultureInfo);
			range.FromXml(xmlNode.SelectSingleNode(range.XmlNodeName), cultureInfo);
		}


		/// <summary>
		/// Only Gauge1 is handled, and any other value throws. Gauge1 sets the node name, a fresh
		/// axis, a frame with near ticks and a round pointer end, and an empty range.
		/// </summary>
		internal void SetStyle(SGaugeArcBuiltInStyle style)
		{
			switch (style)
			{
				case SGaugeArcBuiltInStyle.Gauge1:
					XmlNodeName = "Arc1Gauge1";
					Axis = SGaugeAxisStyle.Arc1Gauge1();
					Frame = new SGaugeArcFrameStyle { TickLocation = TickLocation.Near, PointerLocation = SGaugeFrameStyle.PointerLocationPointToRoundEnd, PointerEndType = PointerEndType.Round };
					Range = new SGaugeRangeStyle();
					break;
				default:
					throw new Exception("Attempt to use unsupported SGaugeArcBuiltInStyle");
			}
		}
	}
}

using System.Xml;
using System.Globalization;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// Holds a dial's value range and multiplier together with its arc style, and writes the
	/// style's XML right after the base configuration's.
	/// </summary>
	class ArcGaugeConfiguration : GaugeConfiguration
	{
		ValueMultiplier valueMultiplier;
		double minValue;
		double maxValue;
		SGaugeArcStyle style;

		internal ArcGaugeConfiguration(SGaugeArcStyle style)
		{
			this.style = style;
		}

		internal ArcGaugeConfiguration()
		{
			this.style = new SGaugeArcStyle(SGaugeArcBuiltInStyle.Gauge1);
		}

		internal ValueMultiplier ValueMultiplier
		{
			set
			{
				this.valueMultiplier = value;
			}
		}

		internal double MinValue
		{
			set
			{
				this.minValue = value;
			}
		}

		internal double MaxValue
		{
			set
			{
				this.maxValue = value;
			}
		}

		/// <summary>
		/// How many ticks divide the scale.
		/// </summary>
		internal int DefaultTickDivisions { get; set; } = 5;

		public SGaugeArcStyle Style
		{
			get { return this.style; }
			set
			{
				this.style = value;
			}
		}

		/// <summary>
		/// The symbol written on the dial (the first title line).
		/// </summary>
		internal string Symbol
		{
			get { return this.Title1; }
		}

		/// <summary>
		/// The units of the value (the second title line).
		/// </summary>
		internal string Units
		{
			get { return this.Title2; }
		}

		/// <summary>
		/// Copies the fields directly so the copy raises no change events; the copy shares the style.
		/// </summary>
		public override GaugeConfiguration Clone()
		{
			ArcGaugeConfiguration other = new ArcGaugeConfiguration(this.style);
			other.valueMultiplier = this.valueMultiplier;
			other.minValue = this.minValue;
			other.maxValue = this.maxValue;
			CopyTo(other);
			return other;
		}

		//These functions are required because the built in ones for IsDirty, Save, Load only work for direct
		//children of the object being edited, not 2nd level stuff like from Style.
		public override void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			base.ToXml(writer, cultureInfo);
			style.ToXml(writer, cultureInfo);
		}

		/// <summary>
		/// The style is not created from the XML; its built-in style must already match the saved
		/// one, because its node is looked up by the style's own XmlNodeName.
		/// </summary>
		public override void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			base.FromXml(xmlNode, cultureInfo);

			//It's expected that this.style is already what we want.
			style.FromXml(xmlNode.SelectSingleNode(style.XmlNodeName), cultureInfo);
		}
	}
}

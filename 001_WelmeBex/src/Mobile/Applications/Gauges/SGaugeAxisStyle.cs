/*
 * Groups the four parts of a gauge axis style (minor ticks, major ticks, tick labels and baseline)
 * and writes them as children of one Axis element. ToXml delegates to each part in a fixed order.
 * FromXml builds fresh parts and has each read itself back from the same Axis node. Both tick
 * styles share the Ticks element name, so telling them apart depends on the minor style being
 * written before the major one.
 */
using System.Globalization;
using System.Xml;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal partial class SGaugeAxisStyle
	{
		#region Fields

		private SGaugeAxisTickSyle minorTicks;
		private SGaugeAxisTickSyle majorTicks;
		private SGaugeAxisTickLabelStyle tickLabels;
		private SGaugeAxisBaselineStyle baseline;

		#endregion

		#region Properties

		internal SGaugeAxisTickSyle MinorTicks
		{
			get { return this.minorTicks; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.minorTicks = value; }
		}

		internal SGaugeAxisTickSyle MajorTicks
		{
			get { return this.majorTicks; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.majorTicks = value; }
		}

		internal SGaugeAxisTickLabelStyle TickLabels
		{
			get { return this.tickLabels; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.tickLabels = value; }
		}

		internal SGaugeAxisBaselineStyle Baseline
		{
			get { return this.baseline; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.baseline = value; }
		}

		#endregion

		#region Public Methods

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
			get { return "Axis"; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			// All four parts must be set first, as FromXml does; a null part fails with a
			// NullReferenceException when its ToXml is called.
			writer.WriteStartElement("Axis");

			// Minor before major is the order FromXml relies on to tell the two Ticks elements
			// apart.
			this.minorTicks.ToXml(writer, cultureInfo);
			this.majorTicks.ToXml(writer, cultureInfo);
			this.tickLabels.ToXml(writer, cultureInfo);
			this.baseline.ToXml(writer, cultureInfo);

			writer.WriteEndElement(); // Axis
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			// Both tick styles are written as "Ticks": the first is the minor one, the second the major one.
			XmlNodeList ticks = xmlNode.SelectNodes("descendant-or-self::Ticks");
			this.minorTicks = new SGaugeAxisTickSyle();
			this.majorTicks = new SGaugeAxisTickSyle();
			// A missing Ticks element leaves that style as freshly constructed. Each Ticks element
			// is passed in directly, and the tick style's own descendant-or-self query matches it,
			// so the two styles read different elements.
			if (ticks.Count > 0)
				this.minorTicks.FromXml(ticks[0], cultureInfo);
			if (ticks.Count > 1)
				this.majorTicks.FromXml(ticks[1], cultureInfo);
			this.tickLabels = new SGaugeAxisTickLabelStyle();
			// The labels and baseline get the whole Axis node and look up their own elements
			// within it.
			this.tickLabels.FromXml(xmlNode, cultureInfo);
			this.baseline = new SGaugeAxisBaselineStyle();
			this.baseline.FromXml(xmlNode, cultureInfo);
		}

		#endregion
	}
}

using System.Globalization;
using System.Xml;

using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// The axis as the arc gauge draws it: its scale (range, interval and angles, set for the gauge),
	/// and its ticks and labels, which are those of the axis's tick and label styles.
	/// </summary>
	internal partial class SGaugeAxisStyle
	{
		#region Properties - Scale

		internal float ScaleMin { get; set; }

		internal float ScaleMax { get; set; }

		/// <summary>
		/// The value between two major ticks.
		/// </summary>
		internal float ScaleInterval { get; set; }

		/// <summary>
		/// The angles, in degrees, of the scale's start and end.
		/// </summary>
		internal float ScaleStartAngle { get; set; }

		internal float ScaleEndAngle { get; set; }

		/// <summary>
		/// The font of the labels (null: the system font).
		/// </summary>
		internal string FontName { get; set; }

		#endregion

		#region Properties - Ticks and labels

		internal bool ScaleMajorVisible
		{
			get { return this.majorTicks.Width > 0; }
		}

		internal float ScaleLengthMajor
		{
			get { return this.majorTicks.Length; }
		}

		internal float ScaleWidthMajor
		{
			get { return this.majorTicks.Width; }
		}

		internal UIColor ScaleMajorColor
		{
			get { return this.majorTicks.Color; }
		}

		internal float ScaleLengthMinor
		{
			get { return this.minorTicks.Length; }
		}

		internal float ScaleWidthMinor
		{
			get { return this.minorTicks.Width; }
		}

		internal UIColor ScaleMinorColor
		{
			get { return this.minorTicks.Color; }
		}

		internal bool TextVisible
		{
			get { return this.tickLabels.Visible; }
		}

		internal UIColor TextColor
		{
			get { return this.tickLabels.Color; }
		}

		internal float FontSize
		{
			get { return this.tickLabels.FontScale; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// The axis of the built-in arc style. The tree holds only the style's name, not its values, so the
		/// axis takes the plain defaults (see <see cref="SGaugeStyle"/>'s built-in styles).
		/// </summary>
		internal static SGaugeAxisStyle Arc1Gauge1()
		{
			SGaugeAxisStyle axis = new SGaugeAxisStyle();
			axis.FromXml(new XmlDocument().CreateElement("root"), CultureInfo.InvariantCulture);
			return axis;
		}

		#endregion
	}
}

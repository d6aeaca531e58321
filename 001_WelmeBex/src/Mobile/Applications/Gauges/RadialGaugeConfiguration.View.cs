using System;
using System.Collections.Generic;

using CoreGraphics;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// What the radial gauge view draws, as the configuration and its style give it: the titles, the
	/// value range and decimals of the configuration, and the colours, angles, ticks, labels, ranges and
	/// needle of the style's frame, axis, range and needle parts.
	/// </summary>
	partial class RadialGaugeConfiguration
	{
		#region Constants

		/// <summary>
		/// The font size that the style's font scales multiply.
		/// </summary>
		internal const float FontSize = 24;

		#endregion

		#region Scale

		/// <summary>
		/// The range (see <see cref="MinValue"/>).
		/// </summary>
		internal override double MinimumValue
		{
			get { return this.minValue; }
			set { this.MinValue = value; }
		}

		/// <summary>
		/// The range (see <see cref="MaxValue"/>).
		/// </summary>
		internal override double MaximumValue
		{
			get { return this.maxValue; }
			set { this.MaxValue = value; }
		}

		/// <summary>
		/// How many labelled ticks divide the scale.
		/// </summary>
		internal int DefaultRadialMajorTickDivisions { get; set; } = 10;

		/// <summary>
		/// How many ticks divide the space between two labelled ticks.
		/// </summary>
		internal int DefaultMinorTickDivisions { get; set; } = 5;

		/// <summary>
		/// The scale: the whole numbers around the value range.
		/// </summary>
		internal AxisRange AxisRange
		{
			get { return new AxisRange((int)Math.Floor(this.minValue), (int)Math.Ceiling(this.maxValue)); }
		}

		/// <summary>
		/// The steps of the labelled ticks (at least 1).
		/// </summary>
		internal int FontScaleIncrement
		{
			get { return Math.Max(1, (this.AxisRange.Maximum - this.AxisRange.Minimum) / this.DefaultRadialMajorTickDivisions); }
		}

		/// <summary>
		/// The steps of all ticks (at least 1).
		/// </summary>
		internal int TickIncrement
		{
			get { return Math.Max(1, this.FontScaleIncrement / this.DefaultMinorTickDivisions); }
		}

		/// <summary>
		/// The format of the values shown, with the configuration's decimals: "0", "0.0", "0.00" or "0.000".
		/// </summary>
		internal string ValueDecimalPlaceFormat
		{
			get { return this.NumDecimals == NumberOfDecimals.Zero ? "0" : "0." + new string('0', (int)this.NumDecimals); }
		}

		internal float AngleStart
		{
			get { return this.style.Frame.AngleStart; }
		}

		internal float AngleEnd
		{
			get { return this.style.Frame.AngleEnd; }
		}

		internal float AngleRange
		{
			get { return this.AngleEnd - this.AngleStart; }
		}

		#endregion

		#region Text

		/// <summary>
		/// The settings all gauge kinds share.
		/// </summary>
		internal GaugeConfiguration PlatformCommon
		{
			get { return this; }
		}

		/// <summary>
		/// The title (the first title line).
		/// </summary>
		internal string Title
		{
			get { return this.Title1; }
		}

		/// <summary>
		/// The units written after the value (the second title line).
		/// </summary>
		internal string ScaleUnits
		{
			get { return this.Title2; }
		}

		internal CGColor TextColor
		{
			get { return this.style.Frame.TitleColor.CGColor; }
		}

		internal float TitleSize
		{
			get { return this.style.Frame.TitleFontScale * FontSize; }
		}

		internal float TextSize
		{
			get { return this.style.Axis.TickLabels.FontScale * FontSize; }
		}

		/// <summary>
		/// The box of a tick label: room for six characters of its font, one line high.
		/// </summary>
		internal float TextWidth
		{
			get { return this.TextSize * 6; }
		}

		internal float TextHeight
		{
			get { return this.TextSize * 1.2f; }
		}

		internal float TextInsetFromTick
		{
			get { return this.style.Axis.TickLabels.OffsetFromTickline; }
		}

		internal float ValueOffset
		{
			get { return this.style.Frame.ValuePosition; }
		}

		#endregion

		#region Frame

		/// <summary>
		/// The outer background colour.
		/// </summary>
		internal CGColor RimColor
		{
			get { return this.style.Frame.OuterBackgroundColor.CGColor; }
		}

		/// <summary>
		/// The inner background colour.
		/// </summary>
		internal CGColor FaceColor
		{
			get { return this.style.Frame.InnerBackgroundColor.CGColor; }
		}

		/// <summary>
		/// The bevel between rim and face: its width and first colour.
		/// </summary>
		internal float RimWidth
		{
			get { return this.style.Frame.BevelWidth; }
		}

		internal float FaceBorderWidth
		{
			get { return this.style.Frame.BevelWidth; }
		}

		internal CGColor FaceBorderColor
		{
			get { return this.style.Frame.BevelColor1.CGColor; }
		}

		/// <summary>
		/// The rim, the face and the rings inside it are drawn edge to edge: the style holds no margins.
		/// </summary>
		internal float OutsideMargin
		{
			get { return 0; }
		}

		internal float RimInsideMargin
		{
			get { return 0; }
		}

		internal float FaceMargin
		{
			get { return 0; }
		}

		/// <summary>
		/// The glass: its size is the frame's gradient radius; its opacity that of the glass colour, 0 without glass.
		/// </summary>
		internal float GlassOffset
		{
			get { return this.style.Frame.BackgroundGradientRadius; }
		}

		internal float GlassOpacity
		{
			get
			{
				nfloat red, green, blue, alpha;
				this.style.Frame.GlassColor.GetRGBA(out red, out green, out blue, out alpha);
				return this.style.Frame.GlassEffect ? (float)alpha : 0;
			}
		}

		#endregion

		#region Ticks, ranges and needle

		/// <summary>
		/// The ticks start at the axis baseline's position.
		/// </summary>
		internal float TickOffset
		{
			get { return this.style.Axis.Baseline.Position; }
		}

		internal float LongTickWidth
		{
			get { return this.style.Axis.MajorTicks.Width; }
		}

		internal float LongTickLength
		{
			get { return this.style.Axis.MajorTicks.Length; }
		}

		internal float ShortTickWidth
		{
			get { return this.style.Axis.MinorTicks.Width; }
		}

		internal float ShortTickLength
		{
			get { return this.style.Axis.MinorTicks.Length; }
		}

		internal List<SGaugeRange> Ranges
		{
			get { return this.style.Range.Ranges; }
		}

		/// <summary>
		/// The ring of the ranges: from the range style's outer position to its inner position.
		/// </summary>
		internal float RangeOffset
		{
			get { return this.style.Range.RangeOuterPosition; }
		}

		internal float RangeWidth
		{
			get { return Math.Abs(this.style.Range.RangeInnerPosition - this.style.Range.RangeOuterPosition); }
		}

		internal RadialNeedle Needle
		{
			get { return new RadialNeedle(this.style); }
		}

		/// <summary>
		/// The needle starts at the needle style's starting length.
		/// </summary>
		internal float NeedleOffset
		{
			get { return this.style.Needle.StartingLength; }
		}

		#endregion
	}
}

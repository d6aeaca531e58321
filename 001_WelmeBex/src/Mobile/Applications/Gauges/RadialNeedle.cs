using System;

using CoreGraphics;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// The needle of a radial gauge as its style gives it: the needle and knob sizes of the needle style,
	/// and the value text and min/max marks of the frame style (the needle takes the value text's colour,
	/// as the style saves no needle colour).
	/// </summary>
	internal sealed class RadialNeedle
	{
		#region Fields

		private readonly SGaugeRadialStyle style;

		#endregion

		#region Construction

		internal RadialNeedle(SGaugeRadialStyle style)
		{
			this.style = style;
		}

		#endregion

		#region Properties

		internal CGColor Color
		{
			get { return this.style.Frame.ValueColor.CGColor; }
		}

		internal float Length
		{
			get { return this.style.Needle.Length; }
		}

		internal float KnobRadius
		{
			get { return this.style.Needle.KnobRadius; }
		}

		/// <summary>
		/// The size of the value text's font: the frame's value font scale times the gauge's font size.
		/// </summary>
		internal float ValueSize
		{
			get { return this.style.Frame.ValueFontScale * RadialGaugeConfiguration.FontSize; }
		}

		internal bool ValueAsBold
		{
			get { return this.style.UseBoldFont; }
		}

		/// <summary>
		/// The box of the value text: room for six characters of its font, one line high.
		/// </summary>
		internal float ValueWidth
		{
			get { return this.ValueSize * 6; }
		}

		internal float ValueHeight
		{
			get { return this.ValueSize * 1.2f; }
		}

		/// <summary>
		/// The width of the min/max marks: the needle's width when the frame shows them, else 0 (none).
		/// </summary>
		internal float MinMaxWidth
		{
			get { return this.style.Frame.MinMaxVisible ? this.style.Needle.Width : 0; }
		}

		internal CGColor MinColor
		{
			get { return this.style.Frame.MinColor?.CGColor; }
		}

		internal CGColor MaxColor
		{
			get { return this.style.Frame.MaxColor?.CGColor; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Draws the needle pointing right from centerPoint (the caller has turned the context to the
		/// value's angle): a wedge as long as the needle and as wide as its width at the knob, then the knob.
		/// </summary>
		internal void Draw(CGContext context, CGRect needleRectangle, AxisRange axisRange, float angleStart, float angleRange, CGPoint centerPoint, double value, nfloat scaleDivisor)
		{
			nfloat halfWidth = this.style.Needle.Width / scaleDivisor / 2;
			using (var path = new CGPath())
			{
				path.MoveToPoint(centerPoint.X, centerPoint.Y - halfWidth);
				path.AddLineToPoint(centerPoint.X + this.Length / scaleDivisor, centerPoint.Y);
				path.AddLineToPoint(centerPoint.X, centerPoint.Y + halfWidth);
				path.CloseSubpath();
				path.AddEllipseInRect(new CGRect(centerPoint.X - this.KnobRadius / scaleDivisor, centerPoint.Y - this.KnobRadius / scaleDivisor,
						2 * this.KnobRadius / scaleDivisor, 2 * this.KnobRadius / scaleDivisor));
				context.SetFillColor(this.Color);
				context.AddPath(path);
				context.FillPath();
			}
		}

		#endregion
	}
}

/*
 * Draws a round dial gauge into the view and keeps the smoothed reading it shows. The static parts
 * (rim, face, coloured range arcs, tick scale and title) are painted once into a cached CGLayer.
 * Each Draw pastes that layer and then paints the min and max marks, the needle with its value
 * text, and a glass gradient on top. Readings arrive through CurrentValue, which stores the raw
 * value; Invalidate then runs three single-pole filters, moving the current value and only
 * widening the drawn min and max marks. ResetMinMax only raises a flag that the next Invalidate
 * acts on, and Deflate or a configuration change drops the cached layer so that the next Draw
 * rebuilds it.
 */
using System;
using System.Diagnostics;

using Foundation;
using CoreAnimation;
using CoreGraphics;
using CoreText;
using UIKit;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.Filter;

using System.Runtime.CompilerServices;

using ColorType = System.Drawing.Color;

namespace WelmeBex.Mobile.Applications.Gauges
{
	internal sealed class RadialGaugeView : GaugeView
	{
		private double lastDrawnValue;
		/// <summary>
		/// Inputs to the min and max filters; the CurrentValue setter sets both to each new
		/// reading.
		/// </summary>
		private double minValue;
		private double maxValue;
		/// <summary>
		/// The min and max marks as drawn. Invalidate only ever lowers the first and raises the
		/// second, so they move outward until ResetMinMax or OverrideMinMaxValues sets them again.
		/// </summary>
		private double minDrawnValue;
		private double maxDrawnValue;
		/// <summary>
		/// Set by ResetMinMax and cleared by the next Invalidate, which performs the reset there so
		/// that it happens in step with the filtering.
		/// </summary>
		private bool resetMinMaxPending;
		/// <summary>
		/// The value filter and the two mark filters; the FilterPole setter gives all three the
		/// same pole.
		/// </summary>
		private SinglePoleIIRFilter filter;
		private SinglePoleIIRFilter minFilter;
		private SinglePoleIIRFilter maxFilter;
		private RadialGaugeConfiguration configuration;

		private double currentValue;
		/// <summary>
		/// Cached static background; null means the next drawBackground paints it again.
		/// </summary>
		private CGLayer backgroundLayer;

		/// <summary>
		/// The pole the filters smooth with.
		/// </summary>
		private double filterPole
		{
			get { return this.filter.FilterPole; }
		}

		/// <summary>
		/// Minor subdivisions per TickIncrement in drawScale. Every fourth minor index falls on a
		/// major tick and is skipped, so with a step of 10 the minor ticks fall 2.5, 5 and 7.5 past
		/// each major one.
		/// </summary>
		private const int NumberOfMinorTicks = 4;

		internal RadialGaugeConfiguration Configuration
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return this.configuration; }
		}

		#region Construction, Cleanup, Inflating, and Deflating

		/// <summary>
		/// Subscribes to ConfigurationChanged so that later edits drop the cached background and
		/// redraw. The closing Invalidate runs one filter pass over the zeroed values before any
		/// reading arrives.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RadialGaugeView(PlatformContext context, RadialGaugeConfiguration configuration, PanelLayoutLocation panelLayoutLocation)
			: base(context, configuration.PlatformCommon, panelLayoutLocation)
		{
			this.configuration = configuration;
			this.configuration.ConfigurationChanged += configuration_ConfigurationChanged;

			this.Title = this.configuration.Title;
			this.FilterPoleConfigKeyword = "RadialFilterPole";
			// No smoothing until Smoothing or FilterPole sets a pole.
			this.filter = new SinglePoleIIRFilter(0);
			this.minFilter = new SinglePoleIIRFilter(0);
			this.maxFilter = new SinglePoleIIRFilter(0);

			this.minValue = 0;
			this.maxValue = 0;
			this.minDrawnValue = 0;
			this.maxDrawnValue = 0;
			this.resetMinMaxPending = false;
			this.currentValue = 0;
			this.lastDrawnValue = this.configuration.AxisRange.Minimum - 1000;

			Invalidate();
		}

		/// <summary>
		/// Only the cached background is released; the filters and marks keep their state, and the
		/// next Draw rebuilds the layer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void Deflate()
		{
			cleanupResources();
		}

		/// <summary>
		/// Disposes and forgets the cached layer. When the layer is already null, only
		/// lastDrawnValue is reset, so the method can be called again after the layer is gone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cleanupResources()
		{
			if (this.backgroundLayer != null)
			{
				this.backgroundLayer.Dispose();
				this.backgroundLayer = null;
			}

			this.lastDrawnValue = Double.MinValue;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Builds the accessibility text from the value, the units and the drawn marks, each number
		/// formatted with ValueDecimalPlaceFormat, plus the min and max labels from the app
		/// resources. Example: value 12.5, units "psi", format "0.0" and marks 10 and 14 give
		/// "12.5psi", then the minimum label with "10.0" and the maximum label with "14.0".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetAccessibilityLabel()
		{
			string minMaxText = global::BBForms.Properties.Resources.GGEMinimum + ": " + this.minDrawnValue.ToString(this.configuration.ValueDecimalPlaceFormat) +
						" " + global::BBForms.Properties.Resources.GGEMaximum + ": " + maxDrawnValue.ToString(this.configuration.ValueDecimalPlaceFormat);

			this.AccessibilityLabel = this.currentValue.ToString(this.configuration.ValueDecimalPlaceFormat) + this.configuration.ScaleUnits + " " + minMaxText;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void Invalidate()
		{
			int numberOfUpdates;

			// A reset sets the marks to the extreme double values so that whatever the filters
			// return next replaces both. For that pass it also gives Process an update count of 30
			// rather than 1.
			if (this.resetMinMaxPending)
			{
				this.minDrawnValue = double.MaxValue;
				this.maxDrawnValue = double.MinValue;
				numberOfUpdates = 30;
				this.resetMinMaxPending = false;
			}
			else
			{
				numberOfUpdates = 1;
			}

			// We have to do the filtering here because the base class can have variable lengths between calls to invalidate which screwes up the time constant of the filtering.
			double oldValue = this.minDrawnValue;
			double newValue = this.minFilter.Process(this.minValue, this.filterPole, numberOfUpdates);
			// The min mark only moves down: if it stands at 10, a filtered 9.6 replaces it, but a
			// filtered 10.2 leaves it at 10.
			if (newValue < oldValue)
				this.minDrawnValue = newValue;

			oldValue = this.maxDrawnValue;
			newValue = this.maxFilter.Process(this.maxValue, this.filterPole, numberOfUpdates);
			// Likewise, the max mark only moves up.
			if (newValue > oldValue)
				this.maxDrawnValue = newValue;

			oldValue = this.currentValue;
			newValue = this.filter.Process(this.currentValue, this.filterPole, numberOfUpdates);
			// The accessibility label is rebuilt only when the smoothed value actually changes,
			// not on every pass.
			if (newValue != oldValue)
			{
				this.currentValue = newValue;
				this.SetAccessibilityLabel();
			}
		}

		/// <summary>
		/// Passes the current value to the main filter's ForceCurrentValue; the min and max filters
		/// are left alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ForceCurrentValue()
		{
			this.filter.ForceCurrentValue(this.currentValue);
		}

		/// <summary>
		/// Deferred: the marks stay as they are until the next Invalidate performs the reset.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ResetMinMax()
		{
			this.resetMinMaxPending = true;
		}

		/// <summary>
		/// Sets both the filter and the drawn mark, so the outward-only rule in Invalidate starts
		/// from these values; later passes can still move the min lower or the max higher.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void OverrideMinMaxValues(double min, double max)
		{
			this.minFilter.ForceCurrentValue(min);
			this.minDrawnValue = min;

			this.maxFilter.ForceCurrentValue(max);
			this.maxDrawnValue = max;
		}

		internal override double FilterPole
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
                // Only poles strictly between 0 and 1 are taken. A pole of 0.8 goes to all three
                // filters, while 0, 1 or a negative value leaves every pole as it was.
                if (value <= 0.0 || value >= 1.0)
                    return;  // Out of range.  Should not happen.

				this.minFilter.FilterPole = value;
				this.maxFilter.FilterPole = value;
				this.filter.FilterPole = value;
			}
		}

		internal override double CurrentValue
		{
			get { return this.currentValue; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Stores the raw value, also as the input of the min/max marks. Invalidate smooths
				// them on later passes.
				this.currentValue = value;
				this.minValue = this.maxValue = value;
				this.SetAccessibilityLabel();
			}
		}

		/// <summary>
		/// Used to set the value as read from the ECU prior to any filtering .  This is used when an effect writes the value directly to memory bypassing the need
		/// to walk the actual value up over the smoothing. 
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetLastValueForEffect()
		{
			this.lastDrawnValue = this.currentValue;
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// The rim is a filled ellipse in RimColor with no border; drawFace later paints over its
		/// middle, leaving a ring visible.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawRim(CGContext context, CGRect rimRect, CGRect rimInsideRect, CGRect faceRect)
		{
			using(var path = new CGPath())
			{
				path.AddEllipseInRect(rimRect);
				drawFill(context, path, this.configuration.RimColor, 0, this.configuration.RimColor);
			}
		}

		/// <summary>
		/// The face ellipse, filled and outlined with its configured border width and colour.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawFace(CGContext context, CGRect faceRect)
		{
			using (var path = new CGPath())
			{
				path.AddEllipseInRect(faceRect);
				drawFill(context, path, this.configuration.FaceColor, this.configuration.FaceBorderWidth, this.configuration.FaceBorderColor);
			}
		}

		/// <summary>
		/// Draws the ranges around the outside of the gauge.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawRanges(CGContext context, CGRect faceRect, nfloat scaleDivisor)
		{
			// Without ranges nothing is drawn, and the context's stroke settings stay untouched.
			if (this.configuration.Ranges.Count > 0)
			{
				// The arcs run on a circle inset from the face by FaceMargin plus the range
				// offset, which, like the configured widths here, is divided by scaleDivisor.
				CGRect rangeRectangle = CGRect.Inflate(faceRect, -(this.configuration.FaceMargin + (this.configuration.RangeOffset / scaleDivisor)),
						-(this.configuration.FaceMargin + (this.configuration.RangeOffset / scaleDivisor)));
				context.SetLineWidth(this.configuration.RangeWidth / scaleDivisor);

				int gaugeRange = this.configuration.AxisRange.Maximum - this.configuration.AxisRange.Minimum;
				float startAngle = 0;
				float sweepAngle = 0;
				float angleRange = this.configuration.AngleEnd - this.configuration.AngleStart;

				foreach (SGaugeRange radialRange in this.configuration.Ranges)
				{
					// Translate these ranges to the starting and ending angles.
					startAngle = (radialRange.MinValue - this.configuration.AxisRange.Minimum) / gaugeRange * angleRange + this.configuration.AngleStart;
					sweepAngle = (radialRange.MaxValue - this.configuration.AxisRange.Minimum) / gaugeRange * angleRange + this.configuration.AngleStart - startAngle;

					context.SetStrokeColor(radialRange.Color.CGColor);
					// The centre and radius come from the inset rectangle, using its width as the
					// diameter.
					context.AddArc(rangeRectangle.Left + rangeRectangle.Width / 2, rangeRectangle.Top + rangeRectangle.Height / 2, rangeRectangle.Width / 2,
							(startAngle * (float)(Math.PI / 180)), ((startAngle + sweepAngle) * (float)(Math.PI / 180)), false);
					context.DrawPath(CGPathDrawingMode.Stroke);
				}
			}
		}

		/// <summary>
		/// Draws the scale around the inside of the gauge.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawScale(CGContext context, CGRect faceRect, nfloat scaleDivisor)
		{
			context.SetStrokeColor(this.configuration.TextColor);
			CGRect ringRect = CGRect.Inflate(faceRect, -(this.configuration.FaceMargin + (this.configuration.TickOffset / scaleDivisor)), -(this.configuration.FaceMargin + (this.configuration.TickOffset / scaleDivisor)));

			CGPoint innerPoint;
			CGPoint outerPoint;
			CGPoint textPoint;

			float currentAngle;
			int gaugeRange = this.configuration.AxisRange.Maximum - this.configuration.AxisRange.Minimum;
			float angleRange = this.configuration.AngleEnd - this.configuration.AngleStart;

			// The loop variable is an offset from the axis minimum, running from 0 to the full
			// range in TickIncrement steps. Example: an axis of 0 to 100, step 10,
			// FontScaleIncrement 20 and angles 135 to 405 give long ticks with labels at 0, 20, …,
			// 100 and short ticks at 10, 30, …, 90. Offset 20 sits at 20 / 100 × 270 + 135 = 189
			// degrees.
			for (int i = 0; i <= gaugeRange; i += this.configuration.TickIncrement)
			{
				// Offsets that are multiples of FontScaleIncrement get a long tick and a label.
				if ((i % this.configuration.FontScaleIncrement) == 0)
				{
					context.SetLineWidth(this.configuration.LongTickWidth / scaleDivisor);
					getPointsOnEllipse(ringRect, (float)(i) / gaugeRange * angleRange + this.configuration.AngleStart, this.configuration.LongTickLength, this.configuration.TextInsetFromTick,
							out outerPoint, out innerPoint, out textPoint);
					context.MoveTo(innerPoint.X, innerPoint.Y);
					context.AddLineToPoint(outerPoint.X, outerPoint.Y);
					context.DrawPath(CGPathDrawingMode.Stroke);

					currentAngle = (i - this.configuration.AxisRange.Minimum) / (float)gaugeRange * angleRange + this.configuration.AngleStart;
					// Labels are turned according to where they sit. A label at least 44 degrees
					// past the start and more than 44 before the end turns by its angle minus 90;
					// one near the end turns by its angle minus 180; one near the start turns by
					// its full angle. With angles 135 to 405, offset 0 turns 135, offset 20 turns
					// 99 and offset 100 turns 225 degrees.
					if ((currentAngle >= (this.configuration.AngleStart + 44.0f)) && (currentAngle < (this.configuration.AngleEnd - 44.0f)))
					{
						currentAngle -= 90.0f;
					}
					else if (currentAngle >= (this.configuration.AngleEnd - 44.0f))  // These angles are arbitrary.  
					{
						currentAngle -= 180.0f;
					}

					var textRect = new CGRect(textPoint.X, textPoint.Y, this.configuration.TextWidth / scaleDivisor, this.configuration.TextHeight / scaleDivisor);
					var drawFont = UIFont.SystemFontOfSize(this.configuration.TextSize / scaleDivisor);
					context.SetFillColor(this.configuration.TextColor);

					using (var drawFormat = new NSAttributedString(i.ToString(this.configuration.ValueDecimalPlaceFormat),
						new UIStringAttributes { Font = drawFont, ForegroundColor = this.configuration.TextColor.ToUIColor() })) {
						using (var textContext = new CTLine(drawFormat)) {
							var bounds = textContext.GetBounds(
								CTLineBoundsOptions.UseOpticalBounds | CTLineBoundsOptions.IncludeLanguageExtents);

							// Shifts the point back by half the measured line bounds, rounded up,
							// before it serves as the pivot for the rotation below.
							textPoint.X -= (nfloat)Math.Ceiling(bounds.Width / 2);
							textPoint.Y -= (nfloat)Math.Ceiling(bounds.Height / 2);

							// The rotation is wrapped in SaveState and RestoreState so it applies
							// to this label only, and the next tick is drawn unrotated.
							context.SaveState();
							context.TranslateCTM(textPoint.X, textPoint.Y);
							context.RotateCTM((float)(currentAngle * (Math.PI / 180)));
							context.TranslateCTM(-textPoint.X, -textPoint.Y);
							textContext.Draw(context);
							context.RestoreState();
						}
					}
				}
				else if (i != 0 && i != this.configuration.AxisRange.Maximum)
				{
					context.SetLineWidth(this.configuration.ShortTickWidth / scaleDivisor);
					getPointsOnEllipse(ringRect, (float)(i) / gaugeRange * angleRange + this.configuration.AngleStart, this.configuration.ShortTickLength, 0,
							out outerPoint, out innerPoint, out textPoint);
					context.MoveTo(innerPoint.X, innerPoint.Y);
					context.AddLineToPoint(outerPoint.X, outerPoint.Y);
					context.DrawPath(CGPathDrawingMode.Stroke);
				}
			}

			// Draw the minor ticks
			int numberOfMinorTicks = (int)((configuration.AxisRange.Maximum - configuration.AxisRange.Minimum) / configuration.TickIncrement * NumberOfMinorTicks);
			context.SetLineWidth(this.configuration.ShortTickWidth / scaleDivisor);

			for (int tickIndex = 0; tickIndex < numberOfMinorTicks; ++tickIndex)
			{
				if (tickIndex % NumberOfMinorTicks == 0)
					continue;

				// The index is cast to float first, so index 1 with step 10 gives 10 / 4 / 100 ×
				// 270 + 135 = 141.75 degrees instead of being truncated.
				getPointsOnEllipse(ringRect, (float)(tickIndex) * configuration.TickIncrement / NumberOfMinorTicks / gaugeRange * angleRange + this.configuration.AngleStart, this.configuration.ShortTickLength, 0,
						out outerPoint, out innerPoint, out textPoint);
				context.MoveTo(innerPoint.X, innerPoint.Y);
				context.AddLineToPoint(outerPoint.X, outerPoint.Y);
				context.DrawPath(CGPathDrawingMode.Stroke);
			}
		}

		/// <summary>
		/// Draws the glass shine effect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawGlassEffect(CGContext context, CGRect faceRect)
		{
			context.SaveState();

			using (var path = new CGPath()) {
				path.AddEllipseInRect(CGRect.Inflate(faceRect, -faceRect.Width + this.configuration.GlassOffset, -faceRect.Height + this.configuration.GlassOffset));
				context.AddPath(path);
			}
			context.Clip();

			// Calc glass opacity based on value
			float opacity = (float)(1.0f - this.filter.Value / this.configuration.AxisRange.Maximum);
			CGColor startColor = new CGColor(ColorType.White.R, ColorType.White.G, ColorType.White.B, opacity * this.configuration.GlassOpacity);
			opacity = (float)(1.0f - (this.filter.Value + (this.configuration.AxisRange.Maximum / 4)) / this.configuration.AxisRange.Maximum);
			CGColor endColor = new CGColor(ColorType.White.R, ColorType.White.G, ColorType.White.B, opacity * 0.3f);
			CGColor[] colors = { startColor, endColor };

			// The finally block pairs RestoreState with the SaveState above, so the clip is lifted
			// even if creating the gradient throws.
			try {
				using (var colorspace = CGColorSpace.CreateDeviceRGB())
				using (var gradient = new CGGradient(colorspace, colors))
					context.DrawLinearGradient(gradient, new CGPoint(0, 0), new CGPoint(0, faceRect.Height / 2), CGGradientDrawingOptions.DrawsAfterEndLocation);
			} finally {
				context.RestoreState();
			}
		}
	
		/// <summary>
		/// Finds points on an ellipse at an angle in degrees measured from the positive x axis. The
		/// outer point uses the polar radius r = a·b / √(a² sin² + b² cos²). Example: a 200 by 200
		/// rectangle at the origin, angle 0 and tick length 10 give factor 100, outer point (200,
		/// 100) and inner point (190, 100).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void getPointsOnEllipse(CGRect boundingRect, float angle, nfloat tickLength, nfloat textOffset,
				out CGPoint outerPoint, out CGPoint innerPoint, out CGPoint textCenter)
		{
			nfloat angleRad = angle * (float)(Math.PI / 180);
			nfloat cos = (nfloat)Math.Cos(angleRad);
			nfloat sin = (nfloat)Math.Sin(angleRad);

			nfloat radiusWidth = boundingRect.Width / 2;
			nfloat radiusHeight = boundingRect.Height / 2;

			nfloat factor = (nfloat)(Math.Sqrt((radiusWidth * radiusWidth) * (sin * sin) + (radiusHeight * radiusHeight) * (cos * cos)));

			outerPoint = new CGPoint(boundingRect.Location.X + radiusWidth + ((radiusWidth * radiusHeight * cos) / factor), boundingRect.Location.Y + radiusHeight + ((radiusWidth * radiusHeight * sin) / factor));
			// The inner point and the text centre lie tickLength and textOffset points inside it.
			innerPoint = new CGPoint(boundingRect.Location.X + radiusWidth + (((radiusWidth * radiusHeight) - tickLength * factor) * cos / factor), boundingRect.Location.Y + radiusHeight + (((radiusWidth * radiusHeight) - tickLength * factor) * sin / factor));
			textCenter = new CGPoint(boundingRect.Location.X + radiusWidth + ((radiusWidth * radiusHeight - textOffset * factor) * cos) / factor, boundingRect.Location.Y + radiusHeight + ((radiusWidth * radiusHeight - textOffset * factor) * sin) / factor);
		}

		/// <summary>
		/// Draws the title as an attributed string in bold at TitleSize, inside the view bounds
		/// inset by 8 horizontally and 2 vertically.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawTitle(CGContext context)
		{
			using(var font = UIFont.SystemFontOfSize(this.configuration.TitleSize, UIFontWeight.Bold))
			{
				var attributes = new UIStringAttributes { Font = font, ForegroundColor = this.configuration.TextColor.ToUIColor() };
				var titleBoundingRect = this.BoundsAdjustedForAspectRatio.Inset(8, 2);
				using (var holdFormat = new NSAttributedString(this.configuration.Title, attributes)) {
					holdFormat.DrawString(titleBoundingRect);
				}
			}
		}

		/// <summary>
		/// Save and restore keep the fill colour, stroke colour and line width from leaking into
		/// the caller's later drawing; FillStroke fills the path and then strokes its outline.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawFill(CGContext context, CGPath path, CGColor fillColor, nfloat borderWidth, CGColor borderColor)
		{
			context.SaveState();
			context.AddPath(path);
			context.ClosePath();

			context.SetFillColor(fillColor);
			context.SetLineWidth(borderWidth);
			context.SetStrokeColor(borderColor);
			context.DrawPath(CGPathDrawingMode.FillStroke);
			context.RestoreState();
		}

		/// <summary>
		/// Draws the value text first and the needle after it, so the needle lies over the text
		/// where they meet. The needle is drawn by rotating the context about the centre of the
		/// needle rectangle and handing it to Needle.Draw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawNeedleAndValue(CGContext context, CGRect faceRect, nfloat scaleDivisor)
		{
			context.SetLineWidth(0.5f / scaleDivisor);

			double currentAngle = this.needleAngle;

			// Draw the value as text
			context.SetFillColor(this.configuration.Needle.Color);
			CGRect valueRectangle = CGRect.Inflate(faceRect, -(this.configuration.FaceMargin + this.configuration.ValueOffset / scaleDivisor), -(this.configuration.FaceMargin + this.configuration.ValueOffset / scaleDivisor));
			// The value box is centred horizontally, and its bottom edge sits at the vertical
			// centre of the inset face before the offsets below are applied.
			var valueRect = new CGRect(valueRectangle.Left + ((valueRectangle.Width / 2) - (this.configuration.Needle.ValueWidth / scaleDivisor / 2)), valueRectangle.Top + ((valueRectangle.Height / 2) - (this.configuration.Needle.ValueHeight / scaleDivisor)),
					this.configuration.Needle.ValueWidth / scaleDivisor, this.configuration.Needle.ValueHeight / scaleDivisor);

			if (currentAngle <= this.configuration.AngleStart + 180.0f)  // This is because it looks like 7:30 on a clock, but we want it to be like 12:30
				valueRect.Offset(0, -15);
			else  // on the bottom of the gauge make it a little lower so it does not hit the needle
				valueRect.Offset(0, 5);

			using (var drawFont = UIFont.SystemFontOfSize(this.configuration.Needle.ValueSize / scaleDivisor,
				this.configuration.Needle.ValueAsBold ? UIFontWeight.Bold : UIFontWeight.Regular)) {
				using (var drawFormat = new NSAttributedString(this.valueText,
					new UIStringAttributes { Font = drawFont, ForegroundColor = this.configuration.Needle.Color.ToUIColor() })) {
					drawFormat.DrawString(valueRect);
				}
			}

			// Draw Needle
			context.SaveState();
			CGRect needleRectangle = CGRect.Inflate(faceRect, -(this.configuration.FaceMargin + (this.configuration.NeedleOffset / scaleDivisor)),
					-(this.configuration.FaceMargin + (this.configuration.NeedleOffset / scaleDivisor)));
			CGPoint centerPoint = new CGPoint(needleRectangle.Left + needleRectangle.Width / 2, needleRectangle.Top + needleRectangle.Height / 2);
			context.TranslateCTM(centerPoint.X, centerPoint.Y);
			context.RotateCTM((float)(currentAngle * (Math.PI / 180)));
			context.TranslateCTM(-centerPoint.X, -centerPoint.Y);

			this.configuration.Needle.Draw(context, needleRectangle, this.configuration.AxisRange, this.configuration.AngleStart, this.configuration.AngleRange, centerPoint, currentValue, scaleDivisor);
			context.RestoreState();
		}

		/// <summary>
		/// The angle of the needle for the value shown.
		/// </summary>
		private double needleAngle
		{
			// Maps the value onto 180 degrees from AngleStart: an axis of 0 to 100, AngleStart 135
			// and a value of 50 give 50 / 100 × 180 + 135 = 225 degrees. drawSingleMinMaxIndicator
			// uses the same mapping, so the marks line up with the needle.
			get
			{
				// Draw the lower value based on the lowest value in the gauge range, no matter what the range start is set to
				double gaugeRange = this.configuration.AxisRange.Maximum - this.configuration.AxisRange.Minimum;
				return (this.currentValue - this.configuration.AxisRange.Minimum) / gaugeRange * 180 + this.configuration.AngleStart;
			}
		}

		/// <summary>
		/// The value shown as text, with its units.
		/// </summary>
		private string valueText
		{
			// The number of decimal places follows the larger magnitude of the two axis ends:
			// above 100 none, above 10 one, otherwise two. An axis from −20 to 15 gives 20, so
			// 12.34 with units "°C" shows "12.3°C"; an axis up to 250 shows whole numbers.
			get
			{
				var max= (float) Math.Max(this.configuration.AxisRange.Maximum, -this.configuration.AxisRange.Minimum);
				int decimalPlaces = max > 100 ? 0 : max > 10 ? 1 : 2;
				return this.currentValue.ToString(decimalPlaces == 0 ? "0" : "0." + new string('0', decimalPlaces)) + this.configuration.ScaleUnits;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawMinAndMaxIndicators(CGContext context, CGRect faceRect, nfloat scaleDivisor)
		{
			// A MinMaxWidth of zero or less turns both marks off.
			if (this.configuration.Needle.MinMaxWidth > 0)
			{
				CGRect needleRect = CGRect.Inflate(faceRect, -(this.configuration.FaceMargin + this.configuration.NeedleOffset / scaleDivisor),
						-(this.configuration.FaceMargin + this.configuration.NeedleOffset / scaleDivisor));

				// Both marks share the needle's inset rectangle. The max mark is drawn second, so
				// it lies on top where the two overlap.
				this.drawSingleMinMaxIndicator(context, needleRect, this.minDrawnValue, this.configuration.Needle.MinColor, scaleDivisor);
				this.drawSingleMinMaxIndicator(context, needleRect, this.maxDrawnValue, this.configuration.Needle.MaxColor, scaleDivisor);
			}
		}

		/// <summary>
		/// The mark's path is built unrotated, from the centre along the positive x axis to 0.93 of
		/// the scaled needle length, raised by the knob radius. The rotation set on the context
		/// before drawFill turns it, because Core Graphics applies the current transform when the
		/// path is added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawSingleMinMaxIndicator(CGContext context, CGRect baselineRect, double minMaxValue, CGColor color, nfloat scaleDivisor)
		{
			double gaugeRange = this.configuration.AxisRange.Maximum - this.configuration.AxisRange.Minimum;
			double currentAngle = (minMaxValue - this.configuration.AxisRange.Minimum) / gaugeRange * 180 + this.configuration.AngleStart;

			using (var path = new CGPath())
			{
				context.SaveState();
				path.MoveToPoint(baselineRect.Left + (baselineRect.Width / 2), baselineRect.Top + (baselineRect.Height / 2));
				path.AddLineToPoint(baselineRect.Left + (baselineRect.Width / 2) + 0.93f * (this.configuration.Needle.Length / scaleDivisor), baselineRect.Top + (baselineRect.Height / 2) - (this.configuration.Needle.KnobRadius / scaleDivisor) + 0.5f);
				context.TranslateCTM(baselineRect.Left + (baselineRect.Width / 2), baselineRect.Top + (baselineRect.Height / 2));
				context.RotateCTM((float)(currentAngle * (Math.PI / 180)));
				context.TranslateCTM(-(baselineRect.Left + (baselineRect.Width / 2)), -(baselineRect.Top + (baselineRect.Height / 2)));

				path.CloseSubpath();
				drawFill(context, path, color, 0, color);
				context.RestoreState();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawBackground(CGContext context, nfloat scaleDivisor)
		{
			// The static parts are drawn once into a cached layer. cleanupResources drops the
			// layer, so a change of size needs a Deflate before it shows; a configuration change
			// drops it too.
			if (this.backgroundLayer == null)
			{
				// The layer takes the size of the current clip box, so it is sized by the Draw
				// that first creates it.
				this.backgroundLayer = CGLayer.Create(context, context.GetClipBoundingBox().Size);

				CGContext ctx = this.backgroundLayer.Context;
				// The layer's drawing is scaled by scaleDivisor, while each configured margin and
				// width below is divided by it.
				ctx.ScaleCTM(scaleDivisor, scaleDivisor);

				CGRect rimRectangle = CGRect.Inflate(this.BoundsAdjustedForAspectRatio, -(this.configuration.OutsideMargin / scaleDivisor), -(this.configuration.OutsideMargin / scaleDivisor));
				CGRect rimRectangleInside = CGRect.Inflate(rimRectangle, -(this.configuration.RimInsideMargin / scaleDivisor), -(this.configuration.RimInsideMargin / scaleDivisor));
				CGRect faceRectangle = CGRect.Inflate(rimRectangleInside, -(this.configuration.RimWidth / scaleDivisor), -(this.configuration.RimWidth / scaleDivisor));

				// Order matters: each part paints over the previous ones, so the face covers the
				// rim's middle, and the ranges, ticks and title lie on the face.
				this.drawRim(ctx, rimRectangle, rimRectangleInside, faceRectangle);

				this.drawFace(ctx, faceRectangle);

				this.drawRanges(ctx, faceRectangle, scaleDivisor);
				this.drawScale(ctx, faceRectangle, scaleDivisor);

				this.drawTitle(ctx);
			}

			// Every call pastes the cached layer at the origin, whether it was just built or
			// reused.
			context.DrawLayer(this.backgroundLayer, new CGPoint());
		}

		/// <summary>
		/// Draws the background (cached), the min/max marks, the needle with the value and the glass.
		/// </summary>
		public override void Draw(CGRect rect)
		{
			// When the base class's DoDrawingActivities returns false, nothing is drawn at all.
			if (!this.DoDrawingActivities())
				return;

			CGContext context = UIGraphics.GetCurrentContext();
			nfloat scaleDivisor = this.GetViewScale();
			// The inset is the sum of the three insets drawBackground applies one after another,
			// so this face rectangle matches the face in the cached layer.
			nfloat faceInset = (this.configuration.OutsideMargin + this.configuration.RimInsideMargin + this.configuration.RimWidth) / scaleDivisor;
			CGRect faceRectangle = CGRect.Inflate(this.BoundsAdjustedForAspectRatio, -faceInset, -faceInset);

			// The call order sets the stacking: the marks over the background, the needle over the
			// marks, and the glass over everything.
			this.drawBackground(context, scaleDivisor);
			this.drawMinAndMaxIndicators(context, faceRectangle, scaleDivisor);
			this.drawNeedleAndValue(context, faceRectangle, scaleDivisor);
			this.drawGlassEffect(context, faceRectangle);
		}

		/// <summary>
		/// The gauge as the host prints it: its title, the value text and the needle's angle.
		/// </summary>
		protected override string HostText
		{
			// Example: title "Boost", value text "12.3psi" and a needle angle of 225.04 give
			// "Boost 12.3psi (needle at 225°)". Trim drops the leading space when the title is
			// empty, and the invariant culture keeps a dot as the decimal mark.
			get { return (this.configuration.Title + " " + this.valueText).Trim() + " (needle at " + this.needleAngle.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "°)"; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void configuration_ConfigurationChanged(object sender, EventArgs e)
		{
			this.Title = this.configuration.Title;

			// Releases the cached background layer, so the redraw shows the new rim, scale and
			// title.
			this.cleanupResources();
			this.SetNeedsDisplayInRect(this.Bounds);
		}

		#endregion
	}
}

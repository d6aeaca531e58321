/*
 * Draws a round dial gauge with Core Graphics. Draw paints a static background once into a cached
 * CGLayer, then copies it on every redraw and paints the title, the integer current value and the
 * accessibility label on top. The background holds the rim, face, coloured range bands, tick scale
 * and glass overlay. The cache is dropped when the configuration raises ConfigurationChanged, when
 * Deflate runs, or when range filling is on and the value has moved into a different set of bands.
 * getPointsOnEllipse maps a scale value to an angle and is shared by the band and tick drawing.
 * Deflate must be the last call, because it clears the configuration that every drawing step
 * reads.
 */
using System;
using System.Runtime.CompilerServices;
using CoreGraphics;
using CoreGraphics;
using Foundation;
using GaugeEngine;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.Filter;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges
{
    internal sealed class ArcGaugeView : GaugeView
    {
        /// <summary>
        /// Preserved between calls to reduce time to draw.
        /// </summary>
        CGLayer backgroundLayer;
        /// <summary>
        /// Number of minor ticks between two major ticks. With 4, each major interval is cut into 5
        /// equal steps, and every fifth tick index is a major tick.
        /// </summary>
        const int NumberOfMinorTicks = 4;
        /// <summary>
        /// Holds the value recorded by SetLastValueForEffect.
        /// </summary>
        double lastDrawnValue;
        /// <summary>
        /// The current value at the time the cached background layer was drawn. Draw compares it
        /// with the new value to decide whether the highlighted band in the layer is out of date.
        /// </summary>
        double layerValue;

        /// <summary>
        /// Single-pole IIR filter seeded in the constructor. Its pole comes through FilterPole, and
        /// ForceCurrentValue resets its state to the raw current value.
        /// </summary>
        SinglePoleIIRFilter filter;

        ArcGaugeConfiguration configuration;
        internal ArcGaugeConfiguration Configuration
        {
            get { return configuration; }
        }

        double currentValue;
        /// <summary>
        /// The value is kept in a local field as well as in the base class. All drawing and
        /// HostText read the local copy through this getter.
        /// </summary>
        internal override double CurrentValue
        {
            get { return currentValue; }
            set
            {
                base.CurrentValue = currentValue = value;
            }
        }

        /// <summary>
        /// Write-only, and it forwards straight to the filter. The filter is created in the
        /// constructor, so this may only be set after construction.
        /// </summary>
        internal override double FilterPole
        {
            set { filter.FilterPole = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArcGaugeView(PlatformContext context, ArcGaugeConfiguration configuration, PanelLayoutLocation panelLayoutLocation)
            : base(context, panelLayoutLocation)
        {
            this.configuration = configuration;

            // Nothing has assigned currentValue yet, so it is still 0 and the filter starts from
            // 0.
            filter = new SinglePoleIIRFilter(currentValue);

            // Lets style edits drop the cached layer and trigger a redraw. Deflate removes this
            // handler, so the configuration no longer holds a reference to the view.
            configuration.ConfigurationChanged += configuration_ConfigurationChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void Deflate()
        {
            // Releases the cached layer before the configuration reference is cleared.
            cleanupResources();

            configuration.ConfigurationChanged -= configuration_ConfigurationChanged;
            // Remove all table references so the garbage collector can free up memory.
            configuration = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void cleanupResources()
        {
            // Does nothing when no layer is cached, so repeated calls are harmless.
            if (backgroundLayer != null)
            {
                backgroundLayer.Dispose();
                backgroundLayer = null;
            }
        }

        /// <summary>
        /// Returns true when some range contains exactly one of the two values, which means the
        /// filled band would differ between them. Bounds are inclusive. For example, with ranges
        /// [0,50] and [50,100], a=40 and b=50: the first range holds both, the second holds only b,
        /// so the result is true. With no ranges the result is false.
        /// </summary>
        bool fillBandsDiffer(double a, double b)
        {
            SGaugeRangeStyle range = Configuration.Style.Range;
            for (int i = 0; i < range.Ranges.Count; i++)
            {
                SGaugeRange r = range.Ranges[i];
                if (((a >= r.MinValue) && (a <= r.MaxValue)) != ((b >= r.MinValue) && (b <= r.MaxValue)))
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetAccessibilityLabel()
        {
            // Loads the localized template, which uses positional printf placeholders. The
            // placeholders are turned into .NET composite-format slots, so a translation may
            // reorder them. The value is printed with two decimals, for example 42.357 becomes
            // 42.36.
            string vehicleSpeedAccessibilityLabel = NSBundle.MainBundle.LocalizedString("%1$s gauge. Current value is: %2$.2f %3$s", "Vehicle speed accessibility label");
            vehicleSpeedAccessibilityLabel = vehicleSpeedAccessibilityLabel.Replace("%1$s", "{0}").Replace("%2$.2f", "{1:F2}").Replace("%3$s", "{2}");
            AccessibilityLabel = string.Format(vehicleSpeedAccessibilityLabel, Configuration.Symbol, CurrentValue, Configuration.Units);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void Invalidate()
        {
            // Will cause Draw to be called:
            SetNeedsDisplay();
        }

        /// <summary>
        /// Snaps the filter state to the unfiltered current value, so filtering restarts from
        /// there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ForceCurrentValue()
        {
            filter.ForceCurrentValue(currentValue);
        }

        /// <summary>
        /// Paints the rim gradient inside rimRect and strokes the inner and outer rim edges in
        /// black. It then paints the back gradient over faceRect and strokes the inner rim edge 4
        /// points wide. Each stage has its own SaveState/RestoreState pair, so the clip and line
        /// settings of one stage do not carry into the next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawRim(CGContext context, CGRect rimRect, CGRect rimInsideRect, CGRect faceRect)
        {
            context.SaveState();

            //Draw outside rim
            CGPath pathDialOutside = CGPath.EllipseFromRect(rimRect);

            SGaugeFrameStyle frame = Configuration.Style.Frame;

            Drawing.DrawRadialGradient(context, rimRect, frame.OuterBackgroundColor.CGColor, frame.InnerBackgroundColor.CGColor, frame.BackgroundGradientRadius);

            // Clipping to the outer ellipse keeps the following strokes, which are centred on the
            // ellipse edges, from painting outside the rim.
            context.AddPath(pathDialOutside);
            context.Clip();

            //Draw Inside Rim
            nfloat dialOutlineWidth = rimRect.X - rimInsideRect.X;
            CGPath internalArc = CGPath.EllipseFromRect(rimInsideRect);
            context.SetLineWidth(dialOutlineWidth);
            context.SetStrokeColor(UIColor.Black.CGColor);
            context.AddPath(internalArc);
            context.StrokePath();
            //draw outside dial
            context.AddPath(pathDialOutside);
            context.SetLineWidth(dialOutlineWidth);
            context.SetStrokeColor(UIColor.Black.CGColor);
            context.StrokePath();
            context.RestoreState();

            context.SaveState();
            CGPath pathDial = CGPath.EllipseFromRect(rimInsideRect);
            context.StrokePath();

            // Painted after the clipped stage is restored, so the back gradient is not limited by
            // the rim clip.
            Drawing.DrawRadialGradient(context, faceRect, frame.InnerBackgroundBackColor.CGColor, frame.OuterBackgroundBackColor.CGColor, frame.BackgroundBackGradientRadius);

            context.RestoreState();

            context.SaveState();
            context.AddPath(pathDial);
            context.SetLineWidth(4.0f);
            context.SetStrokeColor(UIColor.Black.CGColor);
            context.StrokePath();

            context.RestoreState();
        }

        /// <summary>
        /// Paints the face gradient with the same two colours as the rim gradient but in swapped
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawFace(CGContext context, CGRect faceRect)
        {
            context.SaveState();

            SGaugeFrameStyle frame = Configuration.Style.Frame;
            Drawing.DrawRadialGradient(context, faceRect, frame.InnerBackgroundColor.CGColor, frame.OuterBackgroundColor.CGColor, frame.BackgroundGradientRadius);
            context.RestoreState();
        }

        /// <summary>
        /// Draws each range as a ring sector between two radii. Each radius is measured inward from
        /// the face radius by a style position multiplied by scaleDivisor. A band's start and end
        /// angles follow the same value-to-angle mapping that the ticks use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawRanges(CGContext context, CGRect faceRect, nfloat scaleDivisor)
        {
            context.SaveState();

            CGPoint circleCenter = new CGPoint(faceRect.GetMidX(), faceRect.GetMidY());
            // For example, a face width of 200 gives realRadius = 100 - FaceInset/2. An inner
            // position of 10 at scaleDivisor 2 then gives an inner radius 20 smaller than that.
            nfloat realRadius = (faceRect.Size.Width - ArcGaugeConstants.FaceInset) / 2;
            nfloat rangeInnerRadius = realRadius - (Configuration.Style.Range.RangeInnerPosition * scaleDivisor);
            nfloat rangeOuterRadius = realRadius - (Configuration.Style.Range.RangeOuterPosition * scaleDivisor);
            CGRect rangeOuterRect = CGRect.FromLTRB(
                circleCenter.X - rangeOuterRadius,
                circleCenter.Y - rangeOuterRadius,
                circleCenter.X + rangeOuterRadius,
                circleCenter.Y + rangeOuterRadius);
            CGRect rangeInnerRect = CGRect.FromLTRB(
                circleCenter.X - rangeInnerRadius,
                circleCenter.Y - rangeInnerRadius,
                circleCenter.X + rangeInnerRadius,
                circleCenter.Y + rangeInnerRadius);

            // Draw Ranges
            SGaugeRangeStyle range = Configuration.Style.Range;
            for (int i = 0; i < range.Ranges.Count; i++)
            {
                context.SaveState();

                SGaugeRange r = range.Ranges[i];

                CGPoint outPt;
                CGPoint inPt;
                CGPoint txPt;

                float min;
                float max;

                // Only the direction from the centre to outPt is used. Atan2 turns it back into an
                // angle in (-π, π], so the radius passed in does not affect the result.
                getPointsOnEllipse(circleCenter, rangeOuterRadius, rangeOuterRect, r.MinValue, 0, 0, out outPt, out inPt, out txPt);
                min = (float)Math.Atan2(outPt.Y - circleCenter.Y, outPt.X - circleCenter.X);

                getPointsOnEllipse(circleCenter, rangeOuterRadius, rangeOuterRect, r.MaxValue, 0, 0, out outPt, out inPt, out txPt);
                max = (float)Math.Atan2(outPt.Y - circleCenter.Y, outPt.X - circleCenter.X);

                using (CGPath path = new CGPath())
                {
                    // The inner arc runs from min to max and the outer arc returns from max to min
                    // in the opposite direction. Closing the subpath therefore encloses just the
                    // band between the two radii.
                    path.AddArc(circleCenter.X, circleCenter.Y, rangeInnerRadius, min, max, false);
                    path.AddArc(circleCenter.X, circleCenter.Y, rangeOuterRadius, max, min, true);
                    path.CloseSubpath();

                    context.AddPath(path);
                    // When filling is on, the band that holds the current value (bounds inclusive)
                    // gets the fill colour and fill border, and every other band gets its own
                    // colour. This is why Draw rebuilds the layer when fillBandsDiffer reports a
                    // change.
                    if (Configuration.Style.Range.FillEnabled && (CurrentValue >= r.MinValue) && (CurrentValue <= r.MaxValue))
                    {
                        CGPath fillPath = path.MutableCopy(CGAffineTransform.MakeIdentity());
                        drawFill(context, fillPath, Configuration.Style.Range.FillColor.CGColor, Configuration.Style.Range.FillBorderWidth * scaleDivisor, Configuration.Style.Range.FillBorderColor.CGColor);
                    }
                    else
                    {
                        context.SetFillColor(r.Color.CGColor);
                        context.FillPath();
                    }

                    // Every band, filled or not, is then outlined with the range border. The path
                    // is added again because filling consumed the current path.
                    context.SetStrokeColor(Configuration.Style.Range.RangeBorderColor.CGColor);
                    context.SetLineWidth(Configuration.Style.Range.RangeBorderWidth * scaleDivisor);
                    context.AddPath(path);
                    context.StrokePath();
                }

                context.RestoreState();
            }

            context.RestoreState();
        }

        /// <summary>
        /// Walks the scale from ScaleMin to ScaleMax in minor steps. For example, with
        /// ScaleInterval 20 and 4 minor ticks the step is 4. Tick indices 0, 5, 10 are then major
        /// ticks at values 0, 20, 40, and only major ticks get a text label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawScale(CGContext context, CGRect faceRect, nfloat scaleDivisor)
        {
            context.SaveState();

            nfloat scaleRadius = (faceRect.Size.Width - ArcGaugeConstants.FaceInset) / 2;
            CGRect scaleRect = CGRect.FromLTRB(
                faceRect.GetMidX() - scaleRadius,
                faceRect.GetMidY() - scaleRadius,
                faceRect.GetMidX() + scaleRadius,
                faceRect.GetMidY() + scaleRadius);

            CGPoint arcCenter = new CGPoint(faceRect.GetMidX(), faceRect.GetMidY());
            float majorTickInterval = Configuration.Style.Axis.ScaleInterval;
            float start = Configuration.Style.Axis.ScaleMin;
            float end = Configuration.Style.Axis.ScaleMax;
            float minorTicksPerMajor = NumberOfMinorTicks;
            float minorTickInterval = majorTickInterval / (minorTicksPerMajor + 1);

            // The centre X is measured from the face's left edge plus its own radius, so
            // ticks line up with the face drawn in the layer.
            CGPoint arcCenterWithOffset = new CGPoint(faceRect.GetMinX() + scaleRadius + ArcGaugeConstants.FaceInset / 2, arcCenter.Y);

            int index = 0;

            for (float value = start; value <= end; index++, value += minorTickInterval)
            {
                CGPoint outerArcPoint;
                CGPoint innerArcPoint;
                CGPoint textCenter;
                // A tick is major when its index is a multiple of NumberOfMinorTicks + 1, counted
                // from ScaleMin.
                bool major = index % (NumberOfMinorTicks + 1) == 0;
                float tickLength = major ? Configuration.Style.Axis.ScaleLengthMajor : Configuration.Style.Axis.ScaleLengthMinor;
                float textOffset = 10;
                float textVerticalNudge = 0;
                nfloat textHorizontalNudge = (faceRect.Size.Width / 11) * 0.8f;

                getPointsOnEllipse(arcCenterWithOffset, scaleRadius, scaleRect, value, tickLength, textOffset, out outerArcPoint, out innerArcPoint, out textCenter);

                context.SaveState();
                nfloat width;
                if (Configuration.Style.Axis.ScaleMajorVisible && major)
                {
                    context.SetStrokeColor(Configuration.Style.Axis.ScaleMajorColor.CGColor);
                    width = Configuration.Style.Axis.ScaleWidthMajor * scaleDivisor;
                }
                else if (index < NumberOfMinorTicks)
                {
                    // Restores before continue so the save/restore stack stays balanced with the
                    // SaveState above.
                    context.RestoreState();
                    continue;
                }
                else
                {
                    context.SetStrokeColor(Configuration.Style.Axis.ScaleMinorColor.CGColor);
                    width = Configuration.Style.Axis.ScaleWidthMinor * scaleDivisor;
                }
                context.SetLineWidth(width);
                context.StrokeLineSegments(new CGPoint[] { outerArcPoint, innerArcPoint });

                context.RestoreState();

                if (major && Configuration.Style.Axis.TextVisible)
                {
                    // Labels show the value truncated toward zero, so 19.9 prints as 19. The
                    // horizontal nudge is 0.8/11 of the face width, multiplied by the view scale.
                    Drawing.DrawRadialText(context, ((int)value).ToString(), Configuration.Style.Axis.TextColor.CGColor, Configuration.Style.Axis.FontName, Configuration.Style.Axis.FontSize, textCenter, (float)(textHorizontalNudge * scaleDivisor), (float)(textVerticalNudge * scaleDivisor));
                }
            }

            context.RestoreState();
        }

        /// <summary>
        /// Builds a closed shape from two arcs around the view centre, the first with a radius 3
        /// less than the second, joined by Bézier curves. It fills that shape with the glass
        /// colour, then lays a radial gradient from clear to a translucent grey over the whole
        /// bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawGlassEffect(CGContext context, CGRect faceRect)
        {
            context.SaveState();

            // The radius comes from the view width: half of it, minus RimInset, plus 1.
            nfloat adjustedRadius = this.Bounds.Width / 2 - ArcGaugeConstants.RimInset + 1f;
            nfloat gradient = this.Bounds.Height / 2 + adjustedRadius;
            CGPath path = new CGPath();
            path.MoveToPoint(this.Bounds.GetMinX(), this.Bounds.GetMidY() - gradient + this.Bounds.Height / 16);
            path.AddArc(this.Bounds.GetMidX(), this.Bounds.GetMidY(), adjustedRadius - 3, 3 * (nfloat)Math.PI / 2, (nfloat)Math.PI / 4, false);
            path.AddCurveToPoint(this.Bounds.GetMaxX(), this.Bounds.GetMidY(), this.Bounds.GetMinX(), this.Bounds.GetMaxY() + this.Bounds.Height / 5, this.Bounds.GetMaxX(), this.Bounds.GetMaxY() + this.Bounds.Height / 5);
            path.AddArc(this.Bounds.GetMidX(), this.Bounds.GetMidY(), adjustedRadius, (nfloat)Math.PI / 4, 3 * (nfloat)Math.PI / 2, true);
            path.AddCurveToPoint(this.Bounds.GetMinX(), this.Bounds.GetMidY() - gradient + this.Bounds.Height / 16, this.Bounds.GetMaxX(), this.Bounds.GetMidY() - gradient + this.Bounds.Height / 16, this.Bounds.GetMidX(), this.Bounds.GetMidY() - gradient + this.Bounds.Height / 16);
            path.CloseSubpath();

            context.SetFillColor(Configuration.Style.Frame.GlassColor.CGColor);
            context.AddPath(path);
            context.FillPath();

            Drawing.DrawRadialGradient(context, this.Bounds, UIColor.Clear.CGColor, UIColor.FromRGBA(0x8f, 0x8f, 0x8f, 0x44).CGColor, 0.9f);
            context.RestoreState();
        }

        /// <summary>
        /// The angle parameter is a scale value, mapped linearly so that ScaleMin lands on
        /// ScaleStartAngle and ScaleMax on ScaleEndAngle, in radians. For example, min 0, max 100,
        /// start 135° and end 405° give value 50 → 135 + 50×270/100 = 270°. The outer point lies
        /// RimInset+RangeInset inside arcRadius, the inner point a further tickLength inside, and
        /// the text centre a further textOffset inside that.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void getPointsOnEllipse(CGPoint arcCenter, nfloat arcRadius, CGRect boundingRect, float angle, nfloat tickLength, nfloat textOffset, out CGPoint outerPoint, out CGPoint innerPoint, out CGPoint textCenter)
        {
            nfloat ticksEndAngle = Helpers.DegreesToRadians(Configuration.Style.Axis.ScaleEndAngle);
            nfloat ticksStartAngle = Helpers.DegreesToRadians(Configuration.Style.Axis.ScaleStartAngle);
            nfloat anglerads = ((angle - configuration.Style.Axis.ScaleMin) * (ticksEndAngle - ticksStartAngle) / (configuration.Style.Axis.ScaleMax - configuration.Style.Axis.ScaleMin)) + ticksStartAngle;

            innerPoint = new CGPoint((arcCenter.X + (arcRadius - tickLength - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset) * (nfloat)Math.Cos(anglerads)),
                          (arcCenter.Y + (arcRadius - tickLength - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset) * (nfloat)Math.Sin(anglerads)));
            outerPoint = new CGPoint((arcCenter.X + (arcRadius - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset) * (nfloat)Math.Cos(anglerads)),
                          (arcCenter.Y + (arcRadius - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset) * (nfloat)Math.Sin(anglerads)));
            textCenter = new CGPoint((arcCenter.X + (arcRadius - tickLength - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset - textOffset) * (nfloat)Math.Cos(anglerads)),
                          (arcCenter.Y + (arcRadius - tickLength - ArcGaugeConstants.RimInset - ArcGaugeConstants.RangeInset - textOffset) * (nfloat)Math.Sin(anglerads)));
        }

        /// <summary>
        /// Font size is the view height divided by (ViewingSize.Height + 4), times 24. For example,
        /// a view exactly that tall gets a scale of 24. The style's title offsets are multiplied by
        /// the same scale and added to the point at half the width and five sixths of the height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawTitle(CGContext context)
        {
            nfloat fontScale = this.Bounds.Size.Height / (ArcGaugeConstants.ViewingSize.Height + 4) * 24;
            nfloat fontHorzAdjust = (nfloat)Configuration.Style.Frame.TitleHorizontalPosition * fontScale;
            nfloat fontVertAdjust = (nfloat)Configuration.Style.Frame.TitlePosition * fontScale;

            Drawing.DrawCenteredText(context, Configuration.Symbol, Configuration.Style.Frame.TitleColor.CGColor,
                this.Bounds.Width / 2 + fontHorzAdjust, this.Bounds.Height * 5 / 6 + fontVertAdjust, Configuration.Style.UseBoldFont, fontScale * (nfloat)Configuration.Style.Frame.TitleFontScale, this.Transform);
        }

        /// <summary>
        /// Fills and strokes the path in one DrawPath call, using its own saved state so the
        /// colours and width do not leak to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawFill(CGContext context, CGPath path, CGColor fillColor, nfloat borderWidth, CGColor borderColor)
        {
            context.SaveState();
            {
                context.AddPath(path);
                context.SetFillColor(fillColor);
                context.SetStrokeColor(borderColor);
                context.SetLineWidth(borderWidth);
                context.DrawPath(CGPathDrawingMode.FillStroke);
            }
            context.RestoreState();
        }

        /// <summary>
        /// Uses the same scheme as drawTitle but without the +4 in the divisor, centred at three
        /// eighths of the height. The value is truncated toward zero before it is printed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawValue(CGContext context, CGRect faceRect, nfloat scaleDivisor)
        {
            nfloat fontScale = this.Bounds.Size.Height / ArcGaugeConstants.ViewingSize.Height * 24;
            nfloat textPositionHorizontal = (nfloat)Configuration.Style.Frame.ValueHorizontalPosition * fontScale;
            nfloat textPositionVertical = (nfloat)Configuration.Style.Frame.ValuePosition * fontScale;

            Drawing.DrawCenteredText(context, ((int)CurrentValue).ToString(), Configuration.Style.Frame.ValueColor.CGColor,
                this.Bounds.Size.Width / 2 + textPositionHorizontal, this.Bounds.Height * 3 / 8 + textPositionVertical, Configuration.Style.UseBoldFont,
                (nfloat)Configuration.Style.Frame.ValueFontScale * fontScale, this.Transform);
        }

        /// <summary>
        /// Derives three nested rectangles: the rim inset by RimInset from the bounds, the rim
        /// inside a further RimInset, and the face a further FaceInset. The call order matters
        /// because each stage paints over the previous one, and the glass goes on top.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void drawBackground(CGContext context, nfloat scaleDivisor)
        {
            context.SaveState();

            CGRect rimRect = CGRect.FromLTRB(this.Bounds.GetMinX() + ArcGaugeConstants.RimInset, this.Bounds.GetMinY() + ArcGaugeConstants.RimInset, this.Bounds.GetMaxX() - ArcGaugeConstants.RimInset, this.Bounds.GetMaxY() - ArcGaugeConstants.RimInset);
            CGRect rimInsideRect = CGRect.FromLTRB(rimRect.GetMinX() + ArcGaugeConstants.RimInset, rimRect.GetMinY() + ArcGaugeConstants.RimInset, rimRect.GetMaxX() - ArcGaugeConstants.RimInset, rimRect.GetMaxY() - ArcGaugeConstants.RimInset);
            CGRect faceRect = CGRect.FromLTRB(rimInsideRect.GetMinX() + ArcGaugeConstants.FaceInset, rimInsideRect.GetMinY() + ArcGaugeConstants.FaceInset, rimInsideRect.GetMaxX() - ArcGaugeConstants.FaceInset, rimInsideRect.GetMaxY() - ArcGaugeConstants.FaceInset);

            drawRim(context, rimRect, rimInsideRect, faceRect);
            drawFace(context, faceRect);
            drawRanges(context, faceRect, scaleDivisor);
            drawScale(context, faceRect, scaleDivisor);
            drawGlassEffect(context, faceRect);

            context.RestoreState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void configuration_ConfigurationChanged(object sender, EventArgs e)
        {
            // Drops the cached layer so the next Draw rebuilds it with the new style. Invalidate
            // schedules that Draw.
            backgroundLayer = null;
            Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(CGRect rect)
        {
            using (CGContext context = UIGraphics.GetCurrentContext())
            {
                context.SetAllowsAntialiasing(true);
                context.SetShouldAntialias(true);

                // With range filling on, the cached layer shows the highlighted band for
                // layerValue. If the new value sits in a different set of bands, the layer is
                // released here and redrawn below.
                if (backgroundLayer != null && Configuration.Style.Range.FillEnabled && fillBandsDiffer(layerValue, CurrentValue))
                    cleanupResources();
                if (backgroundLayer == null)
                {
                    // Records which value the new layer highlights, for the comparison on later
                    // draws.
                    layerValue = CurrentValue;
                    backgroundLayer = CGLayer.Create(context, this.Bounds.Size);

                    using (CGContext backgroundLayerContext = backgroundLayer.Context)
                    {
                        backgroundLayerContext.SetAllowsAntialiasing(true);
                        backgroundLayerContext.SetShouldAntialias(true);

                        drawBackground(backgroundLayerContext, GetViewScale());
                    }
                }

                // The layer is drawn at the origin. The title and value are painted over it on
                // every call because the value changes between draws.
                context.DrawLayer(backgroundLayer, new CGPoint());

                drawTitle(context);
                drawValue(context, this.Bounds, GetViewScale());

                // Refreshed on every draw so the label matches the value just painted.
                SetAccessibilityLabel();
            }
        }

        /// <summary>
        /// The gauge as the host prints it: its symbol, the value as it is written on the dial, and its units.
        /// </summary>
        protected override string HostText
        {
            // Trim removes the stray space when Symbol or Units is empty. The value is truncated
            // to an integer, as on the dial.
            get { return (Configuration.Symbol + " " + ((int)CurrentValue).ToString() + " " + Configuration.Units).Trim(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLastValueForEffect()
        {
            // Records the current value in lastDrawnValue.
            lastDrawnValue = CurrentValue;
        }
    }
}

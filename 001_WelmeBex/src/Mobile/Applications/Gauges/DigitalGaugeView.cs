/*
 * Draws a digital gauge: a bordered background cached in a layer, with the current value centred
 * and optional title and footer text from a DigitalGaugeConfiguration. Invalidate rebuilds the
 * border paths from the frame and the accessibility label, and drops the cached layer. Draw
 * recreates the layer when needed and draws the text over it each time. Configuration changes drop
 * the layer and request a redraw but do not rebuild the paths. The value shown is set through
 * CurrentValue and formatted by the configuration's decimals setting.
 */
using CoreGraphics;
using Foundation;
using System;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using System.IO;
using WelmeBex.Utilities.Filter;

namespace WelmeBex.Mobile.Applications.Gauges
{
    sealed partial class DigitalGaugeView : GaugeView
    {
        /// <summary>
        /// Value used by the last drawValue call.
        /// </summary>
        double lastDrawnValue;

        /// <summary>
        /// Smoothing filter built with a pole of 0.7; FilterPole and ForceCurrentValue pass on to
        /// it.
        /// </summary>
        SinglePoleIIRFilter filter;

        DigitalGaugeConfiguration configuration;

        double currentValue;

        float maxTitleWidth;

        CGPath outerBorderPath;
        CGPath innerBorderPath;
        CGPath middleRimPath;

        /// <summary>
        /// Background drawn once into a layer and reused by Draw until cleanupResources sets it to
        /// null.
        /// </summary>
        CGLayer backgroundLayer;

        internal DigitalGaugeConfiguration Configuration
        {
            get
            {
                return configuration;
            }
        }

        internal override double CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
            }
        }

        string CurrentValueString
        {
            get
            {
                // Uses the configuration's FormatString in the current culture, so 3.14159 with
                // two decimals gives "3.14" where the decimal separator is a dot.
                return String.Format(configuration.FormatString, currentValue);
            }
        }

        internal override double FilterPole
        {
            set
            {
                filter.FilterPole = value;
            }
        }

        internal void ForceCurrentValue()
        {
            filter.ForceCurrentValue(currentValue);
        }

        public DigitalGaugeView(WelmeBex.Mobile.Applications.Components.PlatformContext context, DigitalGaugeConfiguration configuration, PanelLayoutLocation panelLayoutLocation)
        {
            this.configuration = configuration;

            // Any ChangesMade on this configuration now redraws this view.
            configuration.ConfigurationChanged += configuration_ConfigurationChanged;

            this.panelLayoutLocation = panelLayoutLocation;

            filter = new SinglePoleIIRFilter(0.7);
        }

        void SetAccessibilityLabel()
        {
            // Titles "Speed" and "" give "Digital gauge, Speed, " followed by the style; empty
            // titles are skipped.
            String accessibilityLabel = "Digital gauge";
            if (configuration.Title1.Length > 0)
            {
                accessibilityLabel += ", " + configuration.Title1;
            }
            if (configuration.Title2.Length > 0)
            {
                accessibilityLabel += ", " + configuration.Title2;
            }
            accessibilityLabel += ", " + configuration.Style;
            AccessibilityLabel = accessibilityLabel;
        }

        void generateRectsAndPaths()
        {
            float width = (float)Frame.Width;
            float height = (float)Frame.Height;

            // generate main rect
            float borderWidth = configuration.Style == SGaugeDigitalStyle.SGaugeDigitalStyle_Retro ? 0 : 10;

            // inner rect depends on location, must take into account the fat grid border
            CGRect frontRect = new CGRect(borderWidth, borderWidth, width - 2 * borderWidth, height - 2 * borderWidth);
            CGRect innerRect;
            // Left and right panels shift or widen the inner rect by gridBorder so it reaches over
            // the grid border; other locations use the frame size from the border offset.
            switch (panelLayoutLocation)
            {
                case PanelLayoutLocation location when location.IsLeft:
                    innerRect = new CGRect(gridBorder, borderWidth, width, height);
                    break;
                case PanelLayoutLocation location when location.IsRight:
                    innerRect = new CGRect(borderWidth, borderWidth, width + gridBorder - borderWidth, height);
                    break;
                default:
                    innerRect = new CGRect(borderWidth, borderWidth, width, height);
                    break;
            }

            // generated outer path using frontRect and arcs
            float radius = 20;
            outerBorderPath = new CGPath();
            outerBorderPath.AddRoundedRect(frontRect, radius, radius);

            // generate inner path using innerRect
            innerBorderPath = new CGPath();
            innerBorderPath.AddRect(innerRect);


            middleRimPath = new CGPath();
            // Right and Bottom serve as the width and height, so an inner rect of (10, 10, 200,
            // 100) gives a rim of (10, 10, 208, 108).
            middleRimPath.AddRect(new CGRect(innerRect.Left, innerRect.Top, innerRect.Right - 2, innerRect.Bottom - 2));
        }

        internal override void Invalidate()
        {
            // Drops the cached background first, so the next Draw renders it from the new paths.
            cleanupResources();

            SetAccessibilityLabel();
            generateRectsAndPaths();
            SetNeedsDisplay();
        }

        /// <summary>
        /// Frees only the background layer; the paths stay until the next Invalidate.
        /// </summary>
        internal override void Deflate()
        {
            cleanupResources();
        }

        void cleanupResources()
        {
            backgroundLayer = null;
        }


        public override void Draw(CGRect rect)
        {
            CGContext context = UIGraphics.GetCurrentContext();

            // Nothing is drawn while the view has zero width or height.
            if (DoDrawingActivities())
            {
                UIStringAttributes infoAttributes = new UIStringAttributes();
                // Retro shows the value smaller, at 75 points instead of 100.
                infoAttributes.Font = UIFont.SystemFontOfSize((Configuration.Style == SGaugeDigitalStyle.SGaugeDigitalStyle_Retro) ? 75.0f : 100.0f);
                infoAttributes.ForegroundColor = UIColor.White;
                UIStringAttributes titleAttributes = new UIStringAttributes();
                titleAttributes.Font = UIFont.SystemFontOfSize(91.0f);
                titleAttributes.ForegroundColor = UIColor.White;
                UIStringAttributes footerAttributes = new UIStringAttributes();
                footerAttributes.Font = UIFont.SystemFontOfSize(64.0f);
                footerAttributes.ForegroundColor = UIColor.White;

                if (context != null)
                {
                    // Built once at the view's bounds size and reused; with no context the
                    // background is skipped but the text is still drawn.
                    if (backgroundLayer == null)
                    {
                        backgroundLayer = CGLayer.Create(context, Bounds.Size);
                        drawBackground(backgroundLayer.Context);
                    }

                    context.DrawLayer(backgroundLayer, new CGPoint(0, 0));
                }

                // This order sets the layering: background first, then value, title and footer on
                // top.
                drawValue(context, infoAttributes);
                drawTitle(context, titleAttributes);
                drawFooter(context, footerAttributes);
            }
        }

        void drawBackground(CGContext context)
        {
            context.SetLineWidth(1.0f);

            context.SetFillColor(SApplication.GetWhiteBackgroundUIColor().CGColor);
            context.SetStrokeColor(SApplication.GetBlack2UIColor().CGColor);
            // The outer rounded rect is filled and stroked, then the inner rect is filled twice
            // with the even-odd rule, the last time in Black1.
            context.AddPath(outerBorderPath);
            context.DrawPath(CGPathDrawingMode.FillStroke);
            context.AddPath(innerBorderPath);
            context.ClosePath();
            context.SetFillColor(SApplication.GetWhiteBackgroundUIColor().CGColor);
            context.EOFillPath();
            context.AddPath(innerBorderPath);
            context.ClosePath();
            context.SetFillColor(SApplication.GetBlack1UIColor().CGColor);
            context.EOFillPath();


            // Retro then paints the rim and the whole bounds inset by 2 points in black, covering
            // all but a 2-point edge of what was drawn above.
            if (configuration.Style == SGaugeDigitalStyle.SGaugeDigitalStyle_Retro)
            {
                context.SetFillColor(SApplication.GetBlackUIColor().CGColor);
                context.AddPath(middleRimPath);
                context.FillPath();


                context.SetFillColor(SApplication.GetBlackUIColor().CGColor);
                context.FillRect(new CGRect(2, 2, (float)Bounds.Width - 4, (float)Bounds.Height - 4));
            }
        }

        void drawValue(CGContext context, UIStringAttributes textAttributes)
        {
            string currentValString = CurrentValueString;

            int offset;
            // The text width is estimated from its length. For "12.3", Bubble gives 4 × 18 − 23 =
            // 49 and other styles give 4 × 14 + 4 = 60, so on a 200-point width the text starts at
            // x = 75.5 or 70.
            if (configuration.Style == SGaugeDigitalStyle.SGaugeDigitalStyle_Bubble)
            {
                offset = (int)(((float)currentValString.Length * 18) - 23.0);
            }
            else
            {
                offset = (int)(((float)currentValString.Length * 14) + 4.0);
            }

            // Retro puts the value at mid-height; other styles put it at the top, or 30 points
            // down when Title1 is shown so it sits below the title.
            CGPoint point = new CGPoint((Bounds.Width - offset) / 2, (configuration.Style == SGaugeDigitalStyle.SGaugeDigitalStyle_Retro) ? ((Bounds.Height) / 2) : (configuration.Title1.Length > 0 ? 30 : 0));

            drawText(context, CurrentValueString, textAttributes, point);

            lastDrawnValue = currentValue;
        }

        void drawTitle(CGContext context, UIStringAttributes textAttributes)
        {
            if (configuration.Title1.Length > 0)
            {

                // Centring assumes 8 points per character; the title is drawn at the top, above the
                // value, and the footer at Bounds.Height minus 100.
                CGPoint point = new CGPoint((Bounds.Width - (double)(configuration.Title1.Length * 8)) / 2, 0);

                drawText(context, configuration.Title1, textAttributes, point);
            }
        }

        void drawFooter(CGContext context, UIStringAttributes textAttributes)
        {
            if (configuration.Title2.Length > 0)
            {
                // A 3-character footer on a 200-point width starts at x = (200 − 24) / 2 = 88.
                CGPoint point = new CGPoint((Bounds.Width - (double)(configuration.Title2.Length * 8)) / 2, Bounds.Height - 100);

                drawText(context, configuration.Title2, textAttributes, point);
            }
        }

        /// <summary>
        /// Only the layer is dropped; the border paths and accessibility label wait for Invalidate,
        /// so a style change that alters the border also needs an Invalidate.
        /// </summary>
        void configuration_ConfigurationChanged(object sender, EventArgs e)
        {
            cleanupResources();
            SetNeedsDisplay();
        }
    }
}

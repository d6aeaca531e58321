/*
 * Draws a circular gauge for one value, using the settings from the constructor and the value set
 * through CurrentValue. drawFillAndValue strokes a background arc at the inner radius across the
 * whole angle range. It then strokes a value arc at the outer radius that stops at an angle
 * proportional to the value. Last, it draws the formatted value centred on MidPoint, shrinking the
 * font until the text fits the ring.
 */
using System;
using CoreGraphics;
using UIKit;

namespace WatchExtension.Drawing
{
	public class CircularFillGenerator
	{
		readonly CGPoint MidPoint;

		FillSettings fillSettings;

		double currentValue;

		internal double CurrentValue {
			set {
				currentValue = value;
			}
		}

		public CircularFillGenerator (FillSettings fillSettings)
		{
			this.fillSettings = fillSettings;
		}

		protected void drawText (CGContext context, string text, UIStringAttributes textAttributes, CGPoint location)
		{
			// Shifts the origin by X and by negative Y, then draws the text into the current clip
			// bounding box, so the location moves where the string lands.
			context.TranslateCTM (location.X, -location.Y);

			text.DrawString (context.GetClipBoundingBox (), textAttributes);
		}

		/// <summary>
		/// Strokes the path with butt caps, using fillColor and the settings' FillBorderWidth as
		/// the line width.
		/// </summary>
		void drawFill (CGContext context, CGPath path, CGColor fillColor, nfloat borderWidth, CGColor borderColor)
		{
			context.SetLineCap (CGLineCap.Butt);
			context.SetStrokeColor (fillColor);
			context.SetLineWidth (fillSettings.FillBorderWidth);
			context.AddPath (path);
			context.DrawPath (CGPathDrawingMode.Stroke);
		}

		void drawFillAndValue (CGContext context, nfloat scaleDivisor)
		{
			// A NaN value draws nothing at all, not even the background arc.
			if (!double.IsNaN (currentValue)) {
				context.SetLineCap (CGLineCap.Round);

				drawFill (context, new CGPath ().CreateArcPath (MidPoint, fillSettings.FillInnerPosition, fillSettings.AngleStart, fillSettings.AngleEnd, true), fillSettings.FillBackgroundColor.CGColor, fillSettings.FillBorderWidth, fillSettings.FillBorderColor.CGColor);

				// Linear map of the value onto the arc. For example, start 0, end 270, min 0, max
				// 100 and value 40 give 0 + 270*40/100 = 108. MinValue must differ from MaxValue.
				double endAngle = fillSettings.AngleStart + (((fillSettings.AngleEnd - fillSettings.AngleStart) * (currentValue - fillSettings.MinValue)) / (fillSettings.MaxValue - fillSettings.MinValue));
				drawFill (context, new CGPath ().CreateArcPath (MidPoint, fillSettings.FillOuterPosition, fillSettings.AngleStart, endAngle, true), fillSettings.FillColor.CGColor, fillSettings.FillBorderWidth, fillSettings.FillBorderColor.CGColor);

				string valueText = currentValue.ToString (fillSettings.ValueFormatString);

				nfloat scale = fillSettings.ValueFontScale / scaleDivisor;
				var stringAttributes = new UIStringAttributes () {
					ForegroundColor = fillSettings.ValueColor,
					Font = UIFont.SystemFontOfSize (scale)
				};

				// The text must be narrower than twice the gap between the outer and inner radii.
				// Each pass cuts the font size by 10%, so 20 becomes 18, then 16.2.
				while (stringAttributes.Font.StringSize (valueText).Width >= ((fillSettings.FillOuterPosition - fillSettings.FillInnerPosition) * 2)) {
					scale *= 0.9f;
					stringAttributes.Font = UIFont.SystemFontOfSize (scale);
				}

				var textSize = stringAttributes.Font.StringSize (valueText);

				// Subtracting half the text size from MidPoint centres the text on it.
				drawText (context, valueText, stringAttributes, new CGPoint () { 
					X = (float)MidPoint.X - (textSize.Width / 2),
					Y = (float)MidPoint.Y - (textSize.Height / 2)
				});
			}
		}
	}
}

/*
 * Draws a horizontal colour bar with the minimum value at its left end, the maximum at its right
 * end and a label centred above it. The first call to Draw builds the colour array (red first,
 * then the colours of the dash colour picker) and the font, and keeps them for later draws.
 * Callers set the write-only Min, Max, Label and BlackText before the view draws. BlackText picks
 * black or white text for all three strings.
 */
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public sealed partial class ColorBarOverlayView : UIView
    {
		private const string MinMaxFormatString = "0.0";

        /// <summary>
        /// Built once on the first Draw. The number of entries sets the number of bar segments.
        /// </summary>
        private CGColor[] colorMapColors;
        private UIFont font;
		private bool blackText;
		private float min;
		private float max;
		private string label;

        public ColorBarOverlayView()
        {
        }

        public float PreferredHeight { get; }

		internal bool BlackText { set { blackText = value; } }

		internal float Min { set { min = value; } }

		internal float Max { set { max = value; } }

		internal string Label { set { label = value; } }

		public override void Draw(CGRect rect)
        {
            // The colours and font are cached, so later changes to the colour picker do not show
            // until a new view is made.
            if (colorMapColors == null) {
                var zoom = 1.0f;
				var UIColors = HashMaps.GetColorPicker(PIDDataItem.DASH_PID).ColorMapper.convertRGBArrayToUIColor().ToList();

				UIColors.Insert(0, UIColor.Red);

				colorMapColors = UIColors.Select(c => c.CGColor).ToArray();

                font = UIFont.SystemFontOfSize(12.0f * zoom);
            }

			// The 5-point inset applies on the left and top. The 10 taken from the width below
			// covers both the left and right insets.
			var startX = (float)(rect.X + 5f);
			var startY = (float)(rect.Y + 5f);

            var cref = UIGraphics.GetCurrentContext();

			var range = max - min;
			var numberOfGradations = colorMapColors.Length;
			var gradationSize = range / numberOfGradations;
			var barWidth = (float)rect.Width - (10);
			var barHeight = (float)rect.Height / 2f;
			var minString = min.ToString(MinMaxFormatString);
            var labelFrame = minString.StringFrameForFont(font);
            var maxString = max.ToString(MinMaxFormatString);
            var maxLabelFrame = maxString.StringFrameForFont(font);

			new NSString(minString).DrawString(new CGPoint(startX, startY - 2), new UIStringAttributes { Font = font, ForegroundColor = blackText ? UIColor.Black : UIColor.White });
            // The max string is right-aligned to the bar's end: x = startX + barWidth - text
            // width.
            new NSString(maxString).DrawString(new CGPoint(startX + barWidth - maxLabelFrame.Width, startY - 2), new UIStringAttributes { Font = font, ForegroundColor = blackText ? UIColor.Black : UIColor.White });
			
			// Each colour gets an equal slice. For example, a 210-wide rect gives a 200-wide bar;
			// with 5 colours each slice is 40 wide, and slice 2 starts at x 5 + 80 = 85. Slices
			// start 18 points below the text and are half the rect's height.
			for (var i = 0; i < numberOfGradations; i++)
            {
                var segmentX = barWidth / numberOfGradations * i;
                var segmentWidth = barWidth / numberOfGradations;
                cref.SetFillColor(colorMapColors[i]);
                cref.FillRect(new CGRect(startX + segmentX, startY + 18, segmentWidth, barHeight));
            }

			var labelWidth = label.StringWidthForFont(font);
			
			// The label is centred on the bar's midpoint: x = startX + barWidth/2 - labelWidth/2.
			new NSString(label).DrawString(new CGPoint((startX + (barWidth / 2)) - (labelWidth / 2), startY + 2), new UIStringAttributes { Font = font, ForegroundColor = blackText ? UIColor.Black : UIColor.White });
			
			base.Draw(rect);

        }
    }
}

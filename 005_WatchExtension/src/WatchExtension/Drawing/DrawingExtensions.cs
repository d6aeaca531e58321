using System;
using CoreGraphics;
using UIKit;

namespace WatchExtension.Drawing
{
	/// <summary>
	/// The path and text measuring that CircularFillGenerator draws with.
	/// </summary>
	public static class DrawingExtensions
	{
		/// <summary>
		/// Adds to the path an arc around center with the radius, from startAngle to endAngle (radians), and
		/// returns the path.
		/// </summary>
		public static CGPath CreateArcPath (this CGPath path, CGPoint center, nfloat radius, double startAngle, double endAngle, bool clockwise)
		{
			path.AddArc (center.X, center.Y, radius, (nfloat)startAngle, (nfloat)endAngle, clockwise);
			return path;
		}

		/// <summary>
		/// The size of the text drawn in the font.
		/// </summary>
		public static CGSize StringSize (this UIFont font, string text)
		{
			return text.StringSize (font);
		}
	}
}

// Stand-in of the gauge drawing engine: Drawing, its gradient and text drawing (a renderer: draws nothing, like the host's CoreGraphics).
using System;
using CoreGraphics;

namespace GaugeEngine
{
	/// <summary>
	/// Draws gradients and text into a context. The stand-in draws nothing.
	/// </summary>
	public static class Drawing
	{
		/// <summary>
		/// Fills the rectangle's circle with a gradient from the inner to the outer colour (draws nothing).
		/// </summary>
		public static void DrawRadialGradient(CGContext context, CGRect rect, CGColor innerColor, CGColor outerColor, float radius)
		{
		}

		/// <summary>
		/// Writes text centred on a point of a dial, nudged by the offsets (draws nothing).
		/// </summary>
		public static void DrawRadialText(CGContext context, string text, CGColor color, string fontName, float fontSize, CGPoint center, float horizontalOffset, float verticalOffset)
		{
		}

		/// <summary>
		/// Writes text centred on a point, in the given scale of the font, bold or not (draws nothing).
		/// </summary>
		public static void DrawCenteredText(CGContext context, string text, CGColor color, nfloat x, nfloat y, bool bold, nfloat fontScale, CGAffineTransform transform)
		{
		}
	}
}

// Stand-in of iOS's CoreGraphics.CGPath and CGPathDrawingMode (host): a path of lines, arcs and shapes; the stand-in keeps none of them, since nothing is drawn.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A path to draw (the stand-in draws nothing, so the path keeps nothing).
	/// </summary>
	public class CGPath : IDisposable
	{
		/// <summary>
		/// Creates an empty path.
		/// </summary>
		public CGPath()
		{
		}

		/// <summary>
		/// A path of the ellipse that fits the rectangle.
		/// </summary>
		public static CGPath EllipseFromRect(CGRect rect)
		{
			CGPath path = new CGPath();
			path.AddEllipseInRect(rect);
			return path;
		}

		/// <summary>
		/// A copy of the path, transformed.
		/// </summary>
		public CGPath MutableCopy(CGAffineTransform transform)
		{
			return new CGPath();
		}

		/// <summary>
		/// Starts a subpath at a point.
		/// </summary>
		public void MoveToPoint(nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Adds a line to a point.
		/// </summary>
		public void AddLineToPoint(nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Adds an arc of a circle, from one angle to another (radians).
		/// </summary>
		public void AddArc(nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise)
		{
		}

		/// <summary>
		/// Adds a Bézier curve to a point.
		/// </summary>
		public void AddCurveToPoint(nfloat cp1x, nfloat cp1y, nfloat cp2x, nfloat cp2y, nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Adds the ellipse that fits the rectangle.
		/// </summary>
		public void AddEllipseInRect(CGRect rect)
		{
		}

		/// <summary>
		/// Adds a rectangle.
		/// </summary>
		public void AddRect(CGRect rect)
		{
		}

		/// <summary>
		/// Adds a rectangle with rounded corners.
		/// </summary>
		public void AddRoundedRect(CGRect rect, nfloat cornerWidth, nfloat cornerHeight)
		{
		}

		/// <summary>
		/// Closes the subpath.
		/// </summary>
		public void CloseSubpath()
		{
		}

		/// <summary>
		/// Releases the path.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// How a path is drawn.
	/// </summary>
	public enum CGPathDrawingMode
	{
		Fill,
		EOFill,
		Stroke,
		FillStroke,
		EOFillStroke
	}

	/// <summary>
	/// How the ends of stroked lines are drawn.
	/// </summary>
	public enum CGLineCap
	{
		Butt,
		Round,
		Square
	}
}

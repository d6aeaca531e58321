// Stand-in of iOS's CoreGraphics.CGContext (host): a drawing context; drawing does nothing, stroked lines are counted.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A drawing context. The stand-in renders nothing, so every drawing call does nothing.
	/// </summary>
	public class CGContext : IDisposable
	{
		readonly System.Collections.Generic.HashSet<string> strokeColors = new System.Collections.Generic.HashSet<string>();
		string strokeColor = string.Empty;
		int pathLines;

		internal CGContext()
		{
		}

		/// <summary>
		/// How many lines of paths were stroked (the context's one record of what it was asked to draw).
		/// </summary>
		internal int StrokedLines { get; private set; }

		/// <summary>
		/// How many different colours lines were stroked in.
		/// </summary>
		internal int StrokeColors
		{
			get { return strokeColors.Count; }
		}

		/// <summary>
		/// Sets the fill colour (does nothing).
		/// </summary>
		public void SetFillColor(CGColor color)
		{
		}

		/// <summary>
		/// Fills a rectangle (does nothing).
		/// </summary>
		public void FillRect(CGRect rect)
		{
		}

		/// <summary>
		/// Sets the line colour.
		/// </summary>
		public void SetStrokeColor(CGColor color)
		{
			strokeColor = string.Join(",", color.Components);
		}

		/// <summary>
		/// Sets the line width (does nothing).
		/// </summary>
		public void SetLineWidth(nfloat w)
		{
		}

		/// <summary>
		/// Sets how lines end (does nothing).
		/// </summary>
		public void SetLineCap(CGLineCap cap)
		{
		}

		/// <summary>
		/// Starts a path at a point (does nothing).
		/// </summary>
		public void MoveTo(nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Adds a line to the path.
		/// </summary>
		public void AddLineToPoint(nfloat x, nfloat y)
		{
			pathLines++;
		}

		/// <summary>
		/// Draws the path (counts its lines).
		/// </summary>
		public void StrokePath()
		{
			if (pathLines > 0)
			{
				StrokedLines += pathLines;
				strokeColors.Add(strokeColor);
			}
			pathLines = 0;
		}

		/// <summary>
		/// Saves the drawing state (does nothing).
		/// </summary>
		public void SaveState()
		{
		}

		/// <summary>
		/// Restores the drawing state last saved (does nothing).
		/// </summary>
		public void RestoreState()
		{
		}

		/// <summary>
		/// Adds a path (does nothing).
		/// </summary>
		public void AddPath(CGPath path)
		{
		}

		/// <summary>
		/// Closes the path (does nothing).
		/// </summary>
		public void ClosePath()
		{
		}

		/// <summary>
		/// Draws the path (does nothing).
		/// </summary>
		public void DrawPath(CGPathDrawingMode mode)
		{
		}

		/// <summary>
		/// Fills the path (does nothing).
		/// </summary>
		public void FillPath()
		{
		}

		/// <summary>
		/// Fills the path by the even-odd rule (does nothing).
		/// </summary>
		public void EOFillPath()
		{
		}

		/// <summary>
		/// Clips to the path (does nothing).
		/// </summary>
		public void Clip()
		{
		}

		/// <summary>
		/// Adds an arc to the path (does nothing).
		/// </summary>
		public void AddArc(nfloat x, nfloat y, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise)
		{
		}

		/// <summary>
		/// Draws lines between pairs of points (does nothing).
		/// </summary>
		public void StrokeLineSegments(CGPoint[] points)
		{
		}

		/// <summary>
		/// Moves the coordinates (does nothing).
		/// </summary>
		public void TranslateCTM(nfloat tx, nfloat ty)
		{
		}

		/// <summary>
		/// Turns the coordinates (radians) (does nothing).
		/// </summary>
		public void RotateCTM(nfloat angle)
		{
		}

		/// <summary>
		/// Scales the coordinates (does nothing).
		/// </summary>
		public void ScaleCTM(nfloat sx, nfloat sy)
		{
		}

		/// <summary>
		/// Draws a layer (does nothing).
		/// </summary>
		public void DrawLayer(CGLayer layer, CGPoint point)
		{
		}

		/// <summary>
		/// Draws a gradient along a line (does nothing).
		/// </summary>
		public void DrawLinearGradient(CGGradient gradient, CGPoint startPoint, CGPoint endPoint, CGGradientDrawingOptions options)
		{
		}

		/// <summary>
		/// Allows antialiasing (does nothing).
		/// </summary>
		public void SetAllowsAntialiasing(bool allowsAntialiasing)
		{
		}

		/// <summary>
		/// Turns antialiasing on or off (does nothing).
		/// </summary>
		public void SetShouldAntialias(bool shouldAntialias)
		{
		}

		/// <summary>
		/// The bounds of the clipping area: none, as nothing is drawn.
		/// </summary>
		public CGRect GetClipBoundingBox()
		{
			return CGRect.Empty;
		}

		/// <summary>
		/// Releases the context.
		/// </summary>
		public void Dispose()
		{
		}
	}
}

// Stand-in of iOS's CoreGraphics.CGContext (host): a drawing context; drawing does nothing.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A drawing context. The stand-in renders nothing, so every drawing call does nothing.
	/// </summary>
	public class CGContext
	{
		CGContext()
		{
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
		/// Sets the line colour (does nothing).
		/// </summary>
		public void SetStrokeColor(CGColor color)
		{
		}

		/// <summary>
		/// Sets the line width (does nothing).
		/// </summary>
		public void SetLineWidth(nfloat w)
		{
		}

		/// <summary>
		/// Starts a path at a point (does nothing).
		/// </summary>
		public void MoveTo(nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Adds a line to the path (does nothing).
		/// </summary>
		public void AddLineToPoint(nfloat x, nfloat y)
		{
		}

		/// <summary>
		/// Draws the path (does nothing).
		/// </summary>
		public void StrokePath()
		{
		}
	}
}

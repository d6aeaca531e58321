// Stand-in of iOS's CoreGraphics.CGPoint (host): a point.
using System;
using System.Globalization;

namespace CoreGraphics
{
	/// <summary>
	/// A point in a view's coordinates.
	/// </summary>
	public struct CGPoint
	{
		/// <summary>
		/// Creates the point.
		/// </summary>
		public CGPoint(nfloat x, nfloat y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Creates the point from double coordinates.
		/// </summary>
		public CGPoint(double x, double y) : this((nfloat)x, (nfloat)y)
		{
		}

		/// <summary>
		/// The origin.
		/// </summary>
		public static readonly CGPoint Empty = new CGPoint(0, 0);

		/// <summary>
		/// Horizontal position.
		/// </summary>
		public nfloat X { get; set; }

		/// <summary>
		/// Vertical position.
		/// </summary>
		public nfloat Y { get; set; }

		/// <summary>
		/// The point as text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{{X={0}, Y={1}}}", X.Value, Y.Value);
		}
	}
}

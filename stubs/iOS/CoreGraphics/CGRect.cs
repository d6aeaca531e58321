// Stand-in of iOS's CoreGraphics.CGRect (host): a rectangle.
using System;
using System.Globalization;

namespace CoreGraphics
{
	/// <summary>
	/// A rectangle: origin and size.
	/// </summary>
	public struct CGRect
	{
		/// <summary>
		/// Creates the rectangle.
		/// </summary>
		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Creates the rectangle at origin with size.
		/// </summary>
		public CGRect(CGPoint origin, CGSize size) : this(origin.X, origin.Y, size.Width, size.Height)
		{
		}

		/// <summary>
		/// The origin.
		/// </summary>
		public CGPoint Location
		{
			get { return new CGPoint(X, Y); }
		}

		/// <summary>
		/// The rectangle of a System.Drawing one.
		/// </summary>
		public static implicit operator CGRect(System.Drawing.RectangleF rect)
		{
			return new CGRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// The empty rectangle at the origin.
		/// </summary>
		public static readonly CGRect Empty = new CGRect(0, 0, 0, 0);

		/// <summary>
		/// Left edge.
		/// </summary>
		public nfloat X { get; set; }

		/// <summary>
		/// Top edge.
		/// </summary>
		public nfloat Y { get; set; }

		/// <summary>
		/// The width.
		/// </summary>
		public nfloat Width { get; set; }

		/// <summary>
		/// The height.
		/// </summary>
		public nfloat Height { get; set; }

		/// <summary>
		/// Left edge: X.
		/// </summary>
		public nfloat Left
		{
			get { return X; }
		}

		/// <summary>
		/// Top edge: Y.
		/// </summary>
		public nfloat Top
		{
			get { return Y; }
		}

		/// <summary>
		/// Bottom edge: Y plus Height.
		/// </summary>
		public nfloat Bottom
		{
			get { return Y + Height; }
		}

		/// <summary>
		/// The size.
		/// </summary>
		public CGSize Size
		{
			get { return new CGSize(Width, Height); }
		}

		/// <summary>
		/// The right edge: X plus Width.
		/// </summary>
		public nfloat Right
		{
			get { return X + Width; }
		}

		/// <summary>
		/// The rectangle from its edges.
		/// </summary>
		public static CGRect FromLTRB(nfloat left, nfloat top, nfloat right, nfloat bottom)
		{
			return new CGRect(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// The smallest rectangle holding both.
		/// </summary>
		public static CGRect Union(CGRect a, CGRect b)
		{
			return FromLTRB((nfloat)Math.Min(a.X, b.X), (nfloat)Math.Min(a.Y, b.Y), (nfloat)Math.Max(a.Right, b.Right), (nfloat)Math.Max(a.Y + a.Height, b.Y + b.Height));
		}

		/// <summary>
		/// The rectangle grown by x on the left and right and by y on the top and bottom (shrunk when negative).
		/// </summary>
		public static CGRect Inflate(CGRect rect, nfloat x, nfloat y)
		{
			return new CGRect(rect.X - x, rect.Y - y, rect.Width + 2 * x, rect.Height + 2 * y);
		}

		/// <summary>
		/// The rectangle shrunk by dx on the left and right and by dy on the top and bottom.
		/// </summary>
		public CGRect Inset(nfloat dx, nfloat dy)
		{
			return Inflate(this, -dx, -dy);
		}

		/// <summary>
		/// Moves the rectangle by dx and dy.
		/// </summary>
		public void Offset(nfloat dx, nfloat dy)
		{
			X += dx;
			Y += dy;
		}

		/// <summary>
		/// The left edge.
		/// </summary>
		public nfloat GetMinX()
		{
			return X;
		}

		/// <summary>
		/// The horizontal middle.
		/// </summary>
		public nfloat GetMidX()
		{
			return X + Width / 2;
		}

		/// <summary>
		/// The top edge.
		/// </summary>
		public nfloat GetMinY()
		{
			return Y;
		}

		/// <summary>
		/// The right edge.
		/// </summary>
		public nfloat GetMaxX()
		{
			return X + Width;
		}

		/// <summary>
		/// The bottom edge.
		/// </summary>
		public nfloat GetMaxY()
		{
			return Y + Height;
		}

		/// <summary>
		/// The vertical middle.
		/// </summary>
		public nfloat GetMidY()
		{
			return Y + Height / 2;
		}

		/// <summary>
		/// The rectangle as text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{{X={0}, Y={1}, Width={2}, Height={3}}}", X.Value, Y.Value, Width.Value, Height.Value);
		}
	}
}

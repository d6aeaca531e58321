// Stand-in of iOS's CoreGraphics.CGSize (host): a width and height.
using System;
using System.Globalization;

namespace CoreGraphics
{
	/// <summary>
	/// A width and height.
	/// </summary>
	public struct CGSize
	{
		/// <summary>
		/// Creates the size.
		/// </summary>
		public CGSize(nfloat width, nfloat height)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// No width and no height.
		/// </summary>
		public static readonly CGSize Empty = new CGSize(0, 0);

		/// <summary>
		/// The width.
		/// </summary>
		public nfloat Width { get; set; }

		/// <summary>
		/// The height.
		/// </summary>
		public nfloat Height { get; set; }

		/// <summary>
		/// The size as text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{{Width={0}, Height={1}}}", Width.Value, Height.Value);
		}
	}
}

// Stand-in of iOS's CoreGraphics gradients (CGGradient, CGColorSpace, CGGradientDrawingOptions) (host): nothing is drawn.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A colour space.
	/// </summary>
	public class CGColorSpace : IDisposable
	{
		CGColorSpace()
		{
		}

		/// <summary>
		/// The device's RGB colour space.
		/// </summary>
		public static CGColorSpace CreateDeviceRGB()
		{
			return new CGColorSpace();
		}

		/// <summary>
		/// Releases the colour space.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A gradient through colours.
	/// </summary>
	public class CGGradient : IDisposable
	{
		/// <summary>
		/// A gradient through the colours, evenly spaced.
		/// </summary>
		public CGGradient(CGColorSpace colorspace, CGColor[] colors)
		{
			Colors = colors;
		}

		/// <summary>
		/// The colours of the gradient.
		/// </summary>
		public CGColor[] Colors { get; private set; }

		/// <summary>
		/// Releases the gradient.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Whether a gradient is drawn beyond its ends.
	/// </summary>
	[Flags]
	public enum CGGradientDrawingOptions
	{
		None = 0,
		DrawsBeforeStartLocation = 1,
		DrawsAfterEndLocation = 2
	}
}

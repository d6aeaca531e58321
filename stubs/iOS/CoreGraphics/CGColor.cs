// Stand-in of iOS's CoreGraphics.CGColor (host): a colour as red, green, blue and alpha.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A colour.
	/// </summary>
	public class CGColor
	{
		/// <summary>
		/// Creates the colour from its components (0 to 1).
		/// </summary>
		public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			Components = new nfloat[] { red, green, blue, alpha };
		}

		/// <summary>
		/// Creates the opaque colour from its components (0 to 1).
		/// </summary>
		public CGColor(nfloat red, nfloat green, nfloat blue) : this(red, green, blue, 1)
		{
		}

		/// <summary>
		/// Red, green, blue and alpha.
		/// </summary>
		internal nfloat[] Components { get; private set; }
	}
}

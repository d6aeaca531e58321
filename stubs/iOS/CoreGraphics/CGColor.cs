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
		internal CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			Components = new nfloat[] { red, green, blue, alpha };
		}

		/// <summary>
		/// Red, green, blue and alpha.
		/// </summary>
		internal nfloat[] Components { get; private set; }
	}
}

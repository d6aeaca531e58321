// Stand-in of iOS's UIKit.UIGraphics (host): there is never a drawing pass, so no current context.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// Drawing helpers.
	/// </summary>
	public static class UIGraphics
	{
		/// <summary>
		/// The context of the drawing pass under way: none, since the stand-in never draws.
		/// </summary>
		public static CGContext GetCurrentContext()
		{
			return null;
		}
	}
}

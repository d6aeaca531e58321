// Stand-in of iOS's CoreAnimation.CAGradientLayer (host): a layer holding its gradient's colours; it draws nothing.
using CoreGraphics;

namespace CoreAnimation
{
	/// <summary>
	/// A layer filled with a gradient.
	/// </summary>
	public class CAGradientLayer : CALayer
	{
		/// <summary>
		/// The colours of the gradient, from its start to its end.
		/// </summary>
		public CGColor[] Colors { get; set; }
	}
}

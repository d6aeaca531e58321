// Stand-in of iOS's CoreAnimation.CALayer (host): a view's layer, holding its border settings.
using System;
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
	/// <summary>
	/// The layer behind a view.
	/// </summary>
	public class CALayer : NSObject
	{
		/// <summary>
		/// Colour of the border.
		/// </summary>
		public CGColor BorderColor { get; set; }

		/// <summary>
		/// The layer's position and size.
		/// </summary>
		public CGRect Frame { get; set; }

		/// <summary>
		/// Width of the border.
		/// </summary>
		public nfloat BorderWidth { get; set; }

		/// <summary>
		/// Radius of the rounded corners.
		/// </summary>
		public nfloat CornerRadius { get; set; }

		/// <summary>
		/// Whether sublayers are clipped to the layer's bounds.
		/// </summary>
		public bool MasksToBounds { get; set; }
	}
}

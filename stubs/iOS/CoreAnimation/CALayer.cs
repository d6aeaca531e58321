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
		readonly System.Collections.Generic.List<CALayer> sublayers = new System.Collections.Generic.List<CALayer>();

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

		/// <summary>
		/// Colour of the shadow.
		/// </summary>
		public CGColor ShadowColor { get; set; }

		/// <summary>
		/// Offset of the shadow.
		/// </summary>
		public CGSize ShadowOffset { get; set; }

		/// <summary>
		/// Blur radius of the shadow.
		/// </summary>
		public nfloat ShadowRadius { get; set; }

		/// <summary>
		/// Opacity of the shadow (0 hides it).
		/// </summary>
		public float ShadowOpacity { get; set; }

		/// <summary>
		/// The layer whose opacity masks this one.
		/// </summary>
		public CALayer Mask { get; set; }

		/// <summary>
		/// The 3D transform of the layer's drawing (the host draws nothing).
		/// </summary>
		public CATransform3D Transform { get; set; }

		/// <summary>
		/// The point of the layer (in unit coordinates) its transform turns around.
		/// </summary>
		public CGPoint AnchorPoint { get; set; }

		/// <summary>
		/// The depth of the anchor point.
		/// </summary>
		public nfloat AnchorPointZ { get; set; }

		/// <summary>
		/// Where the anchor point is, in the superlayer.
		/// </summary>
		public CGPoint Position { get; set; }

		/// <summary>
		/// The layers drawn over this one, in order.
		/// </summary>
		public CALayer[] Sublayers
		{
			get { return this.sublayers.ToArray(); }
		}

		/// <summary>
		/// Draws the layer into a context (the host draws nothing).
		/// </summary>
		public void RenderInContext(CGContext context)
		{
		}

		/// <summary>
		/// Adds a layer over the others.
		/// </summary>
		public void AddSublayer(CALayer layer)
		{
			this.sublayers.Add(layer);
		}
	}
}

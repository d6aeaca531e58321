// Stand-in of the gauge drawing engine: ArcGaugeConstants, the insets of an arc gauge's rings.
using System;
using CoreGraphics;

namespace GaugeEngine
{
	/// <summary>
	/// The layout of an arc gauge: how far each ring is inset from the one around it, and the size the
	/// fonts are scaled for. The stand-in's values are plain ones.
	/// </summary>
	public static class ArcGaugeConstants
	{
		/// <summary>
		/// The inset of the rim from the view's edge and of the rim's inside from the rim.
		/// </summary>
		public static readonly nfloat RimInset = 4;

		/// <summary>
		/// The inset of the face from the rim's inside.
		/// </summary>
		public static readonly nfloat FaceInset = 8;

		/// <summary>
		/// The inset of the scale from the ranges.
		/// </summary>
		public static readonly nfloat RangeInset = 2;

		/// <summary>
		/// The size of the gauge that the fonts are scaled for.
		/// </summary>
		public static readonly CGSize ViewingSize = new CGSize(200, 200);
	}
}

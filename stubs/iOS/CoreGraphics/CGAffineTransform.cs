// Stand-in of iOS's CoreGraphics.CGAffineTransform (host): a 2D transform; the stand-in keeps only the identity.
using System;

namespace CoreGraphics
{
	/// <summary>
	/// A transform of the plane (the host draws nothing, so a transform is never applied).
	/// </summary>
	public struct CGAffineTransform
	{
		/// <summary>
		/// The transform that changes nothing.
		/// </summary>
		public static CGAffineTransform MakeIdentity()
		{
			return new CGAffineTransform();
		}

		/// <summary>
		/// A scaling (kept as the identity: the host applies no transform).
		/// </summary>
		public static CGAffineTransform MakeScale(nfloat sx, nfloat sy)
		{
			return new CGAffineTransform();
		}

		/// <summary>
		/// The transform rotated (kept as it is: the host applies no transform).
		/// </summary>
		public static CGAffineTransform Rotate(CGAffineTransform transform, nfloat angle)
		{
			return transform;
		}

		/// <summary>
		/// The transform moved (kept as it is: the host applies no transform).
		/// </summary>
		public static CGAffineTransform Translate(CGAffineTransform transform, nfloat tx, nfloat ty)
		{
			return transform;
		}
	}
}

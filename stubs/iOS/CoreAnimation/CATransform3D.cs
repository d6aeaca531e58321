// Stand-in of iOS's CoreAnimation.CATransform3D (host): a layer's 3D transform; the stand-in keeps only the identity.
using System;

namespace CoreAnimation
{
	/// <summary>
	/// A 3D transform of a layer (the host draws nothing, so a transform is never applied).
	/// </summary>
	public struct CATransform3D
	{
		/// <summary>
		/// The transform scaled (kept as it is: the host applies no transform).
		/// </summary>
		public CATransform3D Scale(nfloat sx, nfloat sy, nfloat sz)
		{
			return this;
		}

		/// <summary>
		/// The transform rotated about an axis (kept as it is: the host applies no transform).
		/// </summary>
		public CATransform3D Rotate(nfloat angle, nfloat x, nfloat y, nfloat z)
		{
			return this;
		}
	}
}

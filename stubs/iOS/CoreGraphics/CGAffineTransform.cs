// Stand-in of iOS's CoreGraphics.CGAffineTransform (host): a 2D transform; the stand-in keeps only the identity.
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
	}
}

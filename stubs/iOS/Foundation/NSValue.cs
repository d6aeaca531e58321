// Stand-in of iOS's Foundation.NSValue (host): a value (here a rectangle) as an object.
using CoreGraphics;

namespace Foundation
{
	/// <summary>
	/// A rectangle as an object.
	/// </summary>
	public class NSValue : NSObject
	{
		internal NSValue(CGRect rectangle)
		{
			CGRectValue = rectangle;
		}

		/// <summary>
		/// The rectangle.
		/// </summary>
		public CGRect CGRectValue { get; private set; }
	}
}

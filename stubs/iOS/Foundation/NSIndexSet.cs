// Stand-in of iOS's Foundation.NSIndexSet (host): a set of indexes, such as table sections.
namespace Foundation
{
	/// <summary>
	/// A set of indexes.
	/// </summary>
	public class NSIndexSet : NSObject
	{
		NSIndexSet(nuint index)
		{
			FirstIndex = index;
		}

		/// <summary>
		/// The set of one index.
		/// </summary>
		public static NSIndexSet FromIndex(nint index)
		{
			return new NSIndexSet((nuint)index);
		}

		/// <summary>
		/// The lowest index of the set.
		/// </summary>
		public nuint FirstIndex { get; private set; }
	}
}

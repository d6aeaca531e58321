// Stand-in of iOS's Foundation.NSSet (host): an unordered set of objects.
namespace Foundation
{
	/// <summary>
	/// An unordered set of objects (here: the touches of an event).
	/// </summary>
	public class NSSet : NSObject
	{
	}

	/// <summary>
	/// A set of objects of the given type.
	/// </summary>
	public class NSSet<TKey> : NSSet, System.Collections.Generic.IEnumerable<TKey> where TKey : NSObject
	{
		readonly System.Collections.Generic.HashSet<TKey> items;

		/// <summary>
		/// Creates the set of the objects given.
		/// </summary>
		public NSSet(params TKey[] objects)
		{
			items = new System.Collections.Generic.HashSet<TKey>(objects);
		}

		public System.Collections.Generic.IEnumerator<TKey> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

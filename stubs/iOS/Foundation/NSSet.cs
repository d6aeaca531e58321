// Stand-in of iOS's Foundation.NSSet (host): an unordered set of objects.
namespace Foundation
{
	/// <summary>
	/// An unordered set of objects (here: the touches of an event, or strings).
	/// </summary>
	public class NSSet : NSObject
	{
		readonly System.Collections.Generic.List<NSObject> objects = new System.Collections.Generic.List<NSObject>();

		/// <summary>
		/// Creates an empty set.
		/// </summary>
		public NSSet()
		{
		}

		/// <summary>
		/// Creates the set of the strings given (as string objects).
		/// </summary>
		public NSSet(params string[] strings)
		{
			foreach (string text in strings)
			{
				NSString item = new NSString(text);
				if (!objects.Contains(item))
				{
					objects.Add(item);
				}
			}
		}

		/// <summary>
		/// The objects of the set that are of the given type.
		/// </summary>
		public T[] ToArray<T>() where T : NSObject
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(objects));
		}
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

// Stand-in of iOS's Foundation.NSDictionary (host): an immutable map of objects, enumerable as pairs.
using System.Collections;
using System.Collections.Generic;

namespace Foundation
{
	/// <summary>
	/// A map from key objects to value objects.
	/// </summary>
	public class NSDictionary : NSObject, IEnumerable<KeyValuePair<NSObject, NSObject>>
	{
		readonly Dictionary<NSObject, NSObject> entries = new Dictionary<NSObject, NSObject>();

		/// <summary>
		/// Creates an empty dictionary.
		/// </summary>
		public NSDictionary()
		{
		}

		/// <summary>
		/// The value stored under the key, or null.
		/// </summary>
		public NSObject this[NSObject key]
		{
			get
			{
				NSObject value;
				return key != null && entries.TryGetValue(key, out value) ? value : null;
			}
		}

		/// <summary>
		/// The value stored under the key text, or null.
		/// </summary>
		public NSObject this[string key]
		{
			get { return key == null ? null : this[new NSString(key)]; }
		}

		/// <summary>
		/// The value stored under the key, or null.
		/// </summary>
		public NSObject ValueForKey(NSString key)
		{
			return this[key];
		}

		/// <summary>
		/// The key and value pairs.
		/// </summary>
		internal void Add(NSObject key, NSObject value)
		{
			entries[key] = value;
		}

		public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator()
		{
			return entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A map whose keys and values have the given types.
	/// </summary>
	public class NSDictionary<TKey, TValue> : NSDictionary
		where TKey : NSObject
		where TValue : NSObject
	{
		/// <summary>
		/// Creates an empty dictionary.
		/// </summary>
		public NSDictionary()
		{
		}

		/// <summary>
		/// Creates the dictionary of one key and its value.
		/// </summary>
		public NSDictionary(TKey key, TValue value)
		{
			Add(key, value);
		}

		/// <summary>
		/// The value stored under the key, or null.
		/// </summary>
		public TValue this[TKey key]
		{
			get { return base[key] as TValue; }
		}

		/// <summary>
		/// A dictionary of the first count keys, each with the object at its index.
		/// </summary>
		public static NSDictionary<TKey, TValue> FromObjectsAndKeys(TValue[] objects, TKey[] keys, nint count)
		{
			NSDictionary<TKey, TValue> dictionary = new NSDictionary<TKey, TValue>();
			for (int i = 0; i < count; i++)
			{
				dictionary.Add(keys[i], objects[i]);
			}
			return dictionary;
		}
	}
}

// Stand-in of iOS's Foundation.NSMutableDictionary (host): a map of objects that entries can be added to.
namespace Foundation
{
	/// <summary>
	/// A map from key objects to value objects that can be changed.
	/// </summary>
	public class NSMutableDictionary : NSDictionary
	{
		/// <summary>
		/// Stores the value under the key, in place of the value stored before.
		/// </summary>
		public new NSObject this[NSObject key]
		{
			get { return base[key]; }
			set { Add(key, value); }
		}
	}

	/// <summary>
	/// A changeable map whose keys and values have the given types.
	/// </summary>
	public class NSMutableDictionary<TKey, TValue> : NSMutableDictionary
		where TKey : NSObject
		where TValue : NSObject
	{
		/// <summary>
		/// Stores the value under the key, in place of the value stored before.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			base.Add(key, value);
		}
	}
}

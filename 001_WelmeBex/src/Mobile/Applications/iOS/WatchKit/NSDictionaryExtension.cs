using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	/// <summary>
	/// Builds the dictionaries sent to the watch.
	/// </summary>
	public static class NSDictionaryExtension
	{
		#region Public constants

		/// <summary>
		/// Key of the day's battery results in a reply sent to the watch.
		/// </summary>
		public const string UpdateKey = "update";

		#endregion

		#region Public methods

		/// <summary>
		/// A dictionary with one entry per item, its key and value made by the selectors.
		/// </summary>
		public static NSDictionary<NSString, NSObject> ToNSDictionary<T>(this IEnumerable<T> items, Func<T, NSString> keySelector, Func<T, NSObject> valueSelector)
		{
			List<T> list = items.ToList();
			return NSDictionary<NSString, NSObject>.FromObjectsAndKeys(list.Select(valueSelector).ToArray(), list.Select(keySelector).ToArray(), list.Count);
		}

		#endregion
	}
}

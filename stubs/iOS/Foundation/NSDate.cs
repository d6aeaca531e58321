// Stand-in of iOS's Foundation.NSDate (host): a point in time.
using System;

namespace Foundation
{
	/// <summary>
	/// A point in time.
	/// </summary>
	public class NSDate : NSObject
	{
		readonly DateTime value;

		internal NSDate(DateTime value)
		{
			this.value = value;
		}

		/// <summary>
		/// The time, as text.
		/// </summary>
		public override string ToString()
		{
			return value.ToString("yyyy-MM-dd HH:mm:ss zzz", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

// Stand-in of iOS's Foundation.NSDate (host): a point in time.
using System;

namespace Foundation
{
	/// <summary>
	/// A point in time.
	/// </summary>
	public class NSDate : NSObject
	{
		internal NSDate(DateTime utc)
		{
			Utc = utc;
		}

		/// <summary>
		/// The point in time, in UTC.
		/// </summary>
		internal DateTime Utc { get; private set; }

		/// <summary>
		/// The time the given seconds from now.
		/// </summary>
		public static NSDate FromTimeIntervalSinceNow(double secs)
		{
			return new NSDate(DateTime.UtcNow.AddSeconds(secs));
		}

		/// <summary>
		/// The same point in time (an unspecified kind is taken as local time).
		/// </summary>
		public static explicit operator NSDate(DateTime dt)
		{
			return new NSDate(dt.ToUniversalTime());
		}

		/// <summary>
		/// The point in time, in UTC.
		/// </summary>
		public static explicit operator DateTime(NSDate date)
		{
			return date.Utc;
		}

		/// <summary>
		/// The time, as text.
		/// </summary>
		public override string ToString()
		{
			return Utc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss zzz", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

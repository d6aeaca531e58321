// Stand-in of iOS's Foundation.NSNumber (host): a number object.
using System;
using System.Globalization;

namespace Foundation
{
	/// <summary>
	/// A number (or a yes or no) as an object.
	/// </summary>
	public class NSNumber : NSObject
	{
		readonly object value;

		internal NSNumber(object value)
		{
			this.value = value;
		}

		/// <summary>
		/// A number object holding the yes or no.
		/// </summary>
		public static NSNumber FromBoolean(bool value)
		{
			return new NSNumber(value);
		}

		/// <summary>
		/// The number held.
		/// </summary>
		internal object Value
		{
			get { return value; }
		}

		/// <summary>
		/// A number object holding the number.
		/// </summary>
		public static NSNumber FromDouble(double value)
		{
			return new NSNumber(value);
		}

		/// <summary>
		/// A number object holding the whole number.
		/// </summary>
		public static NSNumber FromInt32(int value)
		{
			return new NSNumber(value);
		}

		/// <summary>
		/// The number (a yes is 1).
		/// </summary>
		public double DoubleValue
		{
			get { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// The number without its fraction.
		/// </summary>
		public int Int32Value
		{
			get { return (int)DoubleValue; }
		}

		/// <summary>
		/// Whether the number is not zero.
		/// </summary>
		public bool BoolValue
		{
			get { return DoubleValue != 0; }
		}

		public override string ToString()
		{
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}

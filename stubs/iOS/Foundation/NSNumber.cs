// Stand-in of iOS's Foundation.NSNumber (host): a number object.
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
		/// The number as a double.
		/// </summary>
		public double DoubleValue
		{
			get { return System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture); }
		}

		public override string ToString()
		{
			return value == null ? string.Empty : value.ToString();
		}
	}
}

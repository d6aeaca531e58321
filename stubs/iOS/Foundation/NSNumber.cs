// Stand-in of iOS's Foundation.NSNumber (host): a number object.
namespace Foundation
{
	/// <summary>
	/// A number (or a yes or no) as an object.
	/// </summary>
	public class NSNumber : NSObject
	{
		readonly object value;

		NSNumber(object value)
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

		public override string ToString()
		{
			return value == null ? string.Empty : value.ToString();
		}
	}
}

// Stand-in of iOS's Foundation.NSString (host): a string object, equal to another with the same text.
namespace Foundation
{
	/// <summary>
	/// A string object.
	/// </summary>
	public class NSString : NSObject
	{
		readonly string value;

		/// <summary>
		/// Creates the string object from text.
		/// </summary>
		public NSString(string str)
		{
			value = str ?? string.Empty;
		}

		/// <summary>
		/// The text the data holds in the encoding (UTF-8 is the one the stand-in reads), or null without data.
		/// </summary>
		public static NSString FromData(NSData data, NSStringEncoding encoding)
		{
			return data == null ? null : new NSString(System.Text.Encoding.UTF8.GetString(data.Bytes));
		}

		/// <summary>
		/// The text.
		/// </summary>
		public override string ToString()
		{
			return value;
		}

		/// <summary>
		/// Equal when the text is the same.
		/// </summary>
		public override bool Equals(object obj)
		{
			NSString other = obj as NSString;
			return other != null && other.value == value;
		}

		/// <summary>
		/// Hash of the text.
		/// </summary>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}

	/// <summary>
	/// How text is written as bytes.
	/// </summary>
	public enum NSStringEncoding : ulong
	{
		UTF8 = 4
	}
}

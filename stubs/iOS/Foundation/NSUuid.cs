// Stand-in of iOS's Foundation.NSUuid (host): a universally unique identifier.
using System;

namespace Foundation
{
	/// <summary>
	/// A universally unique identifier.
	/// </summary>
	public class NSUuid : NSObject
	{
		readonly Guid value;

		/// <summary>
		/// The identifier written as text (as AsString gives it).
		/// </summary>
		public NSUuid(string str)
		{
			value = Guid.Parse(str);
		}

		/// <summary>
		/// The identifier's 16 bytes, in the order it is written.
		/// </summary>
		public byte[] GetBytes()
		{
			return value.ToByteArray(true);
		}

		/// <summary>
		/// The identifier as upper-case text with hyphens.
		/// </summary>
		public string AsString()
		{
			return value.ToString("D").ToUpperInvariant();
		}
	}
}

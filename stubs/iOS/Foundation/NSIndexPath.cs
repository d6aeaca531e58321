// Stand-in of iOS's Foundation.NSIndexPath (host): a row in a section of a table.
using System;

namespace Foundation
{
	/// <summary>
	/// The position of a row in a table: section and row.
	/// </summary>
	public class NSIndexPath : NSObject
	{
		NSIndexPath(nint row, nint section)
		{
			Row = row;
			Section = section;
		}

		/// <summary>
		/// The path of a row in a section.
		/// </summary>
		public static NSIndexPath FromRowSection(nint row, nint section)
		{
			return new NSIndexPath(row, section);
		}

		/// <summary>
		/// The row within the section.
		/// </summary>
		public nint Row { get; private set; }

		/// <summary>
		/// The section.
		/// </summary>
		public nint Section { get; private set; }
	}
}

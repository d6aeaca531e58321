// Stand-in of iOS's Foundation.NSAttributedString (host): text with attributes (the stand-in keeps the text).
namespace Foundation
{
	/// <summary>
	/// Text with attributes.
	/// </summary>
	public class NSAttributedString : NSObject
	{
		/// <summary>
		/// Plain text without attributes.
		/// </summary>
		public NSAttributedString(string str)
		{
			Value = str;
		}

		/// <summary>
		/// The text.
		/// </summary>
		public string Value { get; private set; }
	}
}

// Stand-in of iOS's UIKit.UIStringAttributes (host): text attributes such as colour and font.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Attributes of text.
	/// </summary>
	public class UIStringAttributes : NSObject
	{
		/// <summary>
		/// The text colour.
		/// </summary>
		public UIColor ForegroundColor { get; set; }

		/// <summary>
		/// The font.
		/// </summary>
		public UIFont Font { get; set; }
	}
}

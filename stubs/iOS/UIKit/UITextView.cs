// Stand-in of iOS's UIKit.UITextView (host): a scrollable multi-line text view.
namespace UIKit
{
	/// <summary>
	/// A view of several lines of text.
	/// </summary>
	public class UITextView : UIScrollView
	{
		/// <summary>
		/// The defaults set for all text views.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The text.
		/// </summary>
		public string Text { get; set; }
	}
}

// Stand-in of iOS's UIKit.UIToolbar (host): the bar at the bottom of a navigation controller.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A bar of buttons at the bottom of the screen.
	/// </summary>
	public class UIToolbar : UIView
	{
		/// <summary>
		/// Creates the toolbar with its frame.
		/// </summary>
		public UIToolbar(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// Whether the bar lets content show through.
		/// </summary>
		public bool Translucent { get; set; }
	}
}

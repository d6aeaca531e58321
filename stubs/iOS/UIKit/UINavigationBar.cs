// Stand-in of iOS's UIKit.UINavigationBar (host): the bar at the top of a navigation controller.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// The bar that shows the title and bar buttons of the top screen.
	/// </summary>
	public class UINavigationBar : UIView
	{
		/// <summary>
		/// Creates the bar with its frame.
		/// </summary>
		internal UINavigationBar(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// The defaults set for all navigation bars.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// Whether the bar lets content show through.
		/// </summary>
		public bool Translucent { get; set; }

		/// <summary>
		/// The bar's background colour.
		/// </summary>
		public UIColor BarTintColor { get; set; }

		/// <summary>
		/// The look of the title.
		/// </summary>
		public UIStringAttributes TitleTextAttributes { get; set; }
	}
}

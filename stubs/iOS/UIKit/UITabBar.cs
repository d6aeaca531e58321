// Stand-in of iOS's UIKit.UITabBar (host): the bar of tabs.
namespace UIKit
{
	/// <summary>
	/// The bar that shows a tab bar controller's tabs.
	/// </summary>
	public class UITabBar : UIView
	{
		/// <summary>
		/// The defaults set for all tab bars.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The look of the bar.
		/// </summary>
		public UIBarStyle BarStyle { get; set; }
	}
}

// Stand-in of iOS's UIKit.UITabBarItem (host): a controller's item in a tab bar.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The title, image and badge of a controller in a tab bar.
	/// </summary>
	public class UITabBarItem : NSObject
	{
		/// <summary>
		/// The text of the badge over the item; null for none.
		/// </summary>
		public string BadgeValue { get; set; }

		/// <summary>
		/// The colour of the badge.
		/// </summary>
		public UIColor BadgeColor { get; set; }

		/// <summary>
		/// The image of the item.
		/// </summary>
		public UIImage Image { get; set; }
	}
}

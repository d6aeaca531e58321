// Stand-in of iOS's UIKit.UIApplicationShortcutItem (host): a quick action of the app's icon.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A quick action shown on the app's icon.
	/// </summary>
	public class UIApplicationShortcutItem : NSObject
	{
		/// <summary>
		/// Creates the quick action.
		/// </summary>
		public UIApplicationShortcutItem(string type, string localizedTitle)
		{
			Type = type;
			LocalizedTitle = localizedTitle;
		}

		/// <summary>
		/// The app's name for the action.
		/// </summary>
		public string Type { get; private set; }

		/// <summary>
		/// The title shown.
		/// </summary>
		internal string LocalizedTitle { get; private set; }
	}
}

using UIKit;
using WelmeBex.Resources.General;

namespace WelmeBex.Resources
{
	/// <summary>
	/// Images of the app's bar buttons.
	/// </summary>
	public static class Images
	{
		/// <summary>
		/// The button that shows the iPad menu (the sidebar).
		/// </summary>
		public static UIImage sidebar
		{
			get { return ResourcefulImageExtension.UIImageTransparent("sidebar.png"); }
		}

		/// <summary>
		/// The name of the image behind the performance results.
		/// </summary>
		public const string BackgroundImageName = "background.png";
	}
}

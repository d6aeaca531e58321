using UIKit;
using WebKit;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Small helpers for building screens.
	/// </summary>
	public static class GuiHelpers
	{
		#region Public methods

		/// <summary>
		/// The set-up of the app's web views.
		/// </summary>
		public static WKWebViewConfiguration GetWebConfig()
		{
			return new WKWebViewConfiguration();
		}

		/// <summary>
		/// The colour with the given red, green and blue (0 to 255) and alpha (0 to 1).
		/// </summary>
		public static UIColor UIColorFromRGB(int red, int green, int blue, float alpha = 1)
		{
			return UIColor.FromRGBA(red / 255f, green / 255f, blue / 255f, alpha);
		}

		#endregion
	}
}

using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's colours.
	/// </summary>
	internal static class AppColors
	{
		/// <summary>
		/// Text that stands out most against the app's light backgrounds.
		/// </summary>
		internal static UIColor HighContrastTextColor
		{
			get { return UIColor.Black; }
		}
	}
}

using UIKit;

namespace WelmeBex.Utilities.Software
{
	/// <summary>
	/// What the device's system offers.
	/// </summary>
	public static class OSInformation
	{
		/// <summary>
		/// Whether the system has the accessibility interface (UIAccessibility, iOS 3.0 and later).
		/// </summary>
		public static bool IsUIAccessibilityAvailable
		{
			get { return UIDevice.CurrentDevice.CheckSystemVersion(3, 0); }
		}
	}
}

using Foundation;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// The app as the device knows it.
	/// </summary>
	internal static class MobileApplicationHelper
	{
		/// <summary>
		/// The app bundle's identifier (its Info.plist's CFBundleIdentifier).
		/// </summary>
		internal static string BundleIdentifier
		{
			get { return NSBundle.MainBundle.BundleIdentifier; }
		}
	}
}

using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The device the keychain's entries belong to.
	/// </summary>
	public static partial class KeyChain
	{
		/// <summary>
		/// The device's identifier for the app's vendor, as text.
		/// </summary>
		private static string GetDeviceId()
		{
			return UIDevice.CurrentDevice.IdentifierForVendor.AsString();
		}
	}
}

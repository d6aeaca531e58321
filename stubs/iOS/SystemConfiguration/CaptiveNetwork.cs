// Stand-in of iOS's SystemConfiguration.CaptiveNetwork (host): the Wi-Fi network the device is on (none is known here).
using Foundation;

namespace SystemConfiguration
{
	/// <summary>
	/// Information on the Wi-Fi network the device is on.
	/// </summary>
	public static class CaptiveNetwork
	{
		/// <summary>
		/// The key of the network's name (SSID) in the network information.
		/// </summary>
		public static NSString NetworkInfoKeySSID { get; } = new NSString("SSID");

		/// <summary>
		/// Gives the information on the Wi-Fi network of the interface; the host knows of none, so there is no
		/// information (NoKey).
		/// </summary>
		public static StatusCode TryCopyCurrentNetworkInfo(string interfaceName, out NSDictionary currentNetworkInfo)
		{
			currentNetworkInfo = null;
			return StatusCode.NoKey;
		}
	}
}

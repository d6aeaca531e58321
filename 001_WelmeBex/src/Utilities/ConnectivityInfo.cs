using System.Linq;
using System.Net.NetworkInformation;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Whether the device can reach the internet.
	/// </summary>
	public static class ConnectivityInfo
	{
		/// <summary>
		/// Whether a network connection (other than the loopback) is up.
		/// </summary>
		public static bool HasConnection
		{
			get
			{
				return NetworkInterface.GetIsNetworkAvailable();
			}
		}

		/// <summary>
		/// Whether the connection is cellular only: a mobile broadband interface is up, and no Wi-Fi or
		/// Ethernet one.
		/// </summary>
		public static bool IsOverCellular
		{
			get
			{
				NetworkInterface[] up = NetworkInterface.GetAllNetworkInterfaces().Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up).ToArray();
				return up.Any(networkInterface => networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
					&& !up.Any(networkInterface => networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet);
			}
		}
	}
}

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
	}
}

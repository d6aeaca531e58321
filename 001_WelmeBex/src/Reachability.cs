using System;
using System.Net.NetworkInformation;

/// <summary>
/// Tells when the device's network connections change (a Wi-Fi network joined or left, an address gained or lost).
/// </summary>
public static class Reachability
{
	static Reachability()
	{
		NetworkChange.NetworkAddressChanged += (sender, e) =>
		{
			EventHandler handlers = ReachabilityChanged;
			if (handlers != null)
				handlers(null, e);
		};
	}

	/// <summary>
	/// Raised, on a background thread, each time the device's network connections change.
	/// </summary>
	public static event EventHandler ReachabilityChanged;
}

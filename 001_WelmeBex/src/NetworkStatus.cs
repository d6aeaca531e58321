using Foundation;

/// <summary>
/// Network status
/// </summary>
public enum NetworkStatus {
    /// <summary>
    /// Zero is the default value, so an unset status reads as not reachable.
    /// </summary>
    NotReachable = 0,
    ReachableViaCarrierDataNetwork = 1,
    ReachableViaWiFiNetwork = 2,
}

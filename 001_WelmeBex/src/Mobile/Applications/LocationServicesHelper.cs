using CoreLocation;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Whether the app may use the device's location.
	/// </summary>
	internal static class LocationServicesHelper
	{
		#region Internal methods

		/// <summary>
		/// True when location services are on and the app is authorised to use them.
		/// </summary>
		internal static bool IsCurrentLocationRequestAvailableAndAuthorized()
		{
			return CLLocationManager.LocationServicesEnabled && IsAuthorized(CLLocationManager.Status);
		}

		/// <summary>
		/// True for the statuses that let the app use the location (always, or while in use).
		/// </summary>
		internal static bool IsAuthorized(CLAuthorizationStatus status)
		{
			return status == CLAuthorizationStatus.AuthorizedAlways || status == CLAuthorizationStatus.AuthorizedWhenInUse;
		}

		#endregion
	}
}

using CoreLocation;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Follows the vehicle's location (for trips and the parked car) while the app wants it and may have it.
	/// </summary>
	internal static class VehicleLocationManager
	{
		#region Internal properties

		/// <summary>
		/// Whether the app wants location updates.
		/// </summary>
		internal static bool ShouldUpdateLocation { get; set; }

		/// <summary>
		/// Whether location updates are on: the app wants them and may have them.
		/// </summary>
		internal static bool IsUpdatingLocation { get; private set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// Turns location updates on when the app wants them and the status authorises them, off otherwise.
		/// </summary>
		internal static void HandleAuthorizationChanged(CLLocationManager manager, CLAuthorizationStatus status)
		{
			IsUpdatingLocation = ShouldUpdateLocation && LocationServicesHelper.IsAuthorized(status);
		}

		#endregion
	}
}

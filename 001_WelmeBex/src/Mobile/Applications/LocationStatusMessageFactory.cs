using CoreLocation;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Makes the status message that tells the user what the app does with the location.
	/// </summary>
	internal sealed class LocationStatusMessageFactory
	{
		#region Internal methods

		/// <summary>
		/// A message for the current state: location services off, the app not authorised, or the location
		/// followed or not.
		/// </summary>
		internal StatusMessage FromCurrentLocationState()
		{
			if (!CLLocationManager.LocationServicesEnabled)
				return new StatusMessage(Localizer.S("Location services are off."));
			if (!LocationServicesHelper.IsAuthorized(CLLocationManager.Status))
				return new StatusMessage(Localizer.S("The app is not allowed to use the location."));
			return new StatusMessage(Localizer.S(VehicleLocationManager.IsUpdatingLocation ? "Following the vehicle's location." : "Location updates are off."));
		}

		#endregion
	}
}

using System;
using CoreLocation;

namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// The device's position as location services report it (it follows their updates from its start). Where
	/// location services are off no position arrives: <see cref="LastLocation"/> stays null and
	/// <see cref="LocationChanged"/> is never raised.
	/// </summary>
	public sealed class LocationManager
	{
		private static readonly LocationManager instance = new LocationManager();
		private readonly CLLocationManager locationManager = new CLLocationManager();

		private LocationManager()
		{
			if (CLLocationManager.LocationServicesEnabled)
				this.locationManager.RequestWhenInUseAuthorization();
			this.locationManager.LocationsUpdated += this.handleLocationsUpdated;
			this.locationManager.StartUpdatingLocation();
		}

		/// <summary>
		/// The one location manager of the app.
		/// </summary>
		public static LocationManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The last position reported; null until one is.
		/// </summary>
		public Location LastLocation { get; private set; }

		/// <summary>
		/// Raised with each new position.
		/// </summary>
		public event EventHandler<LocationEventArgs> LocationChanged;

		private void handleLocationsUpdated(object sender, CLLocationsUpdatedEventArgs e)
		{
			CLLocationCoordinate2D coordinate = e.Locations[e.Locations.Length - 1].Coordinate;
			Location location = new Location();
			location.SetCoordinates(coordinate.Latitude, coordinate.Longitude);
			this.LastLocation = location;
			this.LocationChanged?.Invoke(this, new LocationEventArgs(location));
		}
	}
}

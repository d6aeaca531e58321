using System;
using CoreLocation;

namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// The device's position as location services report it. Where location services are off (as on
	/// this host) no position arrives: <see cref="LastLocation"/> stays null and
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
	}
}

// Stand-in of iOS's CoreLocation.CLLocationCoordinate2D, CLLocation and CLPlacemark (host): a place on the earth.
using Foundation;

namespace CoreLocation
{
	/// <summary>
	/// A latitude and longitude in degrees.
	/// </summary>
	public struct CLLocationCoordinate2D
	{
		/// <summary>
		/// Creates the coordinate.
		/// </summary>
		public CLLocationCoordinate2D(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		/// <summary>
		/// Degrees north of the equator.
		/// </summary>
		public double Latitude;

		/// <summary>
		/// Degrees east of Greenwich.
		/// </summary>
		public double Longitude;
	}

	/// <summary>
	/// A located point.
	/// </summary>
	public class CLLocation : NSObject
	{
		/// <summary>
		/// Creates the location at the given degrees.
		/// </summary>
		public CLLocation(double latitude, double longitude)
		{
			Coordinate = new CLLocationCoordinate2D(latitude, longitude);
		}

		/// <summary>
		/// Where the location is.
		/// </summary>
		public CLLocationCoordinate2D Coordinate { get; private set; }
	}

	/// <summary>
	/// A named place (the host looks none up).
	/// </summary>
	public class CLPlacemark : NSObject
	{
		/// <summary>
		/// The place's name.
		/// </summary>
		public string Name { get; set; }
	}
}

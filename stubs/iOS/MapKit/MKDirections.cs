// Stand-in of iOS's MapKit directions and map items (host): there is no routing service here, so every request reports an error.
using CoreLocation;
using Foundation;

namespace MapKit
{
	/// <summary>
	/// Receives the routes found, or the error.
	/// </summary>
	public delegate void MKDirectionsHandler(MKDirectionsResponse response, NSError error);

	/// <summary>
	/// A place as a map item.
	/// </summary>
	public class MKPlacemark : CLPlacemark
	{
		/// <summary>
		/// Creates the placemark at a coordinate (the address dictionary is not kept).
		/// </summary>
		public MKPlacemark(CLLocationCoordinate2D coordinate, NSDictionary addressDictionary)
		{
			Coordinate = coordinate;
		}

		/// <summary>
		/// Where it is.
		/// </summary>
		public CLLocationCoordinate2D Coordinate { get; private set; }
	}

	/// <summary>
	/// A point of interest that the maps app could open.
	/// </summary>
	public class MKMapItem : NSObject
	{
		/// <summary>
		/// Creates the item for a placemark.
		/// </summary>
		public MKMapItem(MKPlacemark placemark)
		{
			Placemark = placemark;
		}

		/// <summary>
		/// The place.
		/// </summary>
		public MKPlacemark Placemark { get; private set; }

		/// <summary>
		/// The item's name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The item's web address.
		/// </summary>
		public NSUrl Url { get; set; }

		/// <summary>
		/// The user's current location as an item (without location services it has no placemark).
		/// </summary>
		public static MKMapItem MapItemForCurrentLocation()
		{
			return new MKMapItem(null);
		}

		/// <summary>
		/// Opens the maps app with the items; the host has no maps app, so nothing opens.
		/// </summary>
		public static bool OpenMaps(MKMapItem[] mapItems, MKLaunchOptions launchOptions)
		{
			return false;
		}
	}

	/// <summary>
	/// How directions are travelled.
	/// </summary>
	public enum MKDirectionsMode
	{
		Driving,
		Walking
	}

	/// <summary>
	/// Options for opening the maps app.
	/// </summary>
	public class MKLaunchOptions
	{
		/// <summary>
		/// How the directions are travelled.
		/// </summary>
		public MKDirectionsMode? DirectionsMode { get; set; }
	}

	/// <summary>
	/// The ends of a directions request.
	/// </summary>
	public class MKDirectionsRequest : NSObject
	{
		/// <summary>
		/// Where the route starts.
		/// </summary>
		public MKMapItem Source { get; set; }

		/// <summary>
		/// Where the route ends.
		/// </summary>
		public MKMapItem Destination { get; set; }

		/// <summary>
		/// Whether other routes are wanted too.
		/// </summary>
		public bool RequestsAlternateRoutes { get; set; }
	}

	/// <summary>
	/// A route.
	/// </summary>
	public class MKRoute : NSObject
	{
		/// <summary>
		/// Its length in metres.
		/// </summary>
		public double Distance { get; set; }

		/// <summary>
		/// Notes about the route.
		/// </summary>
		public string[] AdvisoryNotices { get; set; }
	}

	/// <summary>
	/// The routes found for a request.
	/// </summary>
	public class MKDirectionsResponse : NSObject
	{
		/// <summary>
		/// Where the routes start.
		/// </summary>
		public MKMapItem Source { get; set; }

		/// <summary>
		/// Where the routes end.
		/// </summary>
		public MKMapItem Destination { get; set; }

		/// <summary>
		/// The routes.
		/// </summary>
		public MKRoute[] Routes { get; set; }
	}

	/// <summary>
	/// Asks for the routes of a request.
	/// </summary>
	public class MKDirections : NSObject
	{
		/// <summary>
		/// Creates the directions for a request.
		/// </summary>
		public MKDirections(MKDirectionsRequest request)
		{
		}

		/// <summary>
		/// Reports the routes; the host has no routing service, so it reports an error on the main queue.
		/// </summary>
		public void CalculateDirections(MKDirectionsHandler completionHandler)
		{
			BeginInvokeOnMainThread(() => completionHandler(null, new NSError("Directions are not available.")));
		}
	}
}

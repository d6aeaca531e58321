// Stand-in of iOS's MapKit annotations (host): IMKAnnotation, MKPointAnnotation, MKUserLocation and their views.
using CoreGraphics;
using CoreLocation;
using Foundation;
using UIKit;

namespace MapKit
{
	/// <summary>
	/// Something placed on a map.
	/// </summary>
	public interface IMKAnnotation
	{
		/// <summary>
		/// Where it is.
		/// </summary>
		CLLocationCoordinate2D Coordinate { get; }

		/// <summary>
		/// Its callout title.
		/// </summary>
		string Title { get; }
	}

	/// <summary>
	/// A pin at a point, with a title and subtitle.
	/// </summary>
	public class MKPointAnnotation : NSObject, IMKAnnotation
	{
		/// <summary>
		/// Where the pin is.
		/// </summary>
		public CLLocationCoordinate2D Coordinate { get; set; }

		/// <summary>
		/// The pin's title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The pin's subtitle.
		/// </summary>
		public string Subtitle { get; set; }
	}

	/// <summary>
	/// The user's own position on the map; without location services it has no location.
	/// </summary>
	public class MKUserLocation : NSObject, IMKAnnotation
	{
		/// <summary>
		/// The user's location, or null while none is known.
		/// </summary>
		public CLLocation Location { get; internal set; }

		/// <summary>
		/// The coordinate of the location (zero when none is known).
		/// </summary>
		public CLLocationCoordinate2D Coordinate { get { return Location == null ? new CLLocationCoordinate2D() : Location.Coordinate; } }

		/// <summary>
		/// The callout title.
		/// </summary>
		public string Title { get; set; }
	}

	/// <summary>
	/// The colours of a pin.
	/// </summary>
	public enum MKPinAnnotationColor
	{
		Red,
		Green,
		Purple
	}

	/// <summary>
	/// The view showing an annotation.
	/// </summary>
	public class MKAnnotationView : UIView
	{
		/// <summary>
		/// The annotation shown.
		/// </summary>
		public IMKAnnotation Annotation { get; set; }
	}

	/// <summary>
	/// A pin view.
	/// </summary>
	public class MKPinAnnotationView : MKAnnotationView
	{
	}
}

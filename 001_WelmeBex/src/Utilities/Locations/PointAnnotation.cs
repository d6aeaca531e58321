using CoreLocation;
using MapKit;

namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// A point of a plotted path.
	/// </summary>
	public class PointAnnotation : MKPointAnnotation
	{
		/// <summary>
		/// The point at the given coordinate.
		/// </summary>
		public PointAnnotation(CLLocationCoordinate2D coordinate)
		{
			this.Coordinate = coordinate;
		}
	}
}

// Stand-in of iOS's MapKit.MKMapType (host): how the map is drawn.
namespace MapKit
{
	/// <summary>
	/// The kind of map shown (MapKit's numbering).
	/// </summary>
	public enum MKMapType
	{
		Standard = 0,
		Satellite = 1,
		Hybrid = 2
	}
}

// Stand-in of iOS's MapKit.MKMapType (host): the kind of map a map view shows, with iOS's numbering.
namespace MapKit
{
	/// <summary>
	/// The kind of map shown.
	/// </summary>
	public enum MKMapType
	{
		Standard = 0,
		Satellite = 1,
		Hybrid = 2
	}
}

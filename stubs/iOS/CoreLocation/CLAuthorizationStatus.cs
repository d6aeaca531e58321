// Stand-in of iOS's CoreLocation.CLAuthorizationStatus (host): whether the app may use location.
namespace CoreLocation
{
	/// <summary>
	/// The app's permission to use location services.
	/// </summary>
	public enum CLAuthorizationStatus
	{
		NotDetermined = 0,
		AuthorizedAlways = 3,
		AuthorizedWhenInUse = 4
	}
}

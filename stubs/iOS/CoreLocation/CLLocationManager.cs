// Stand-in of iOS's CoreLocation.CLLocationManager (host): this machine has no location services.
using Foundation;

namespace CoreLocation
{
	/// <summary>
	/// Location services. The stand-in has none: they are off and permission stays undetermined.
	/// </summary>
	public class CLLocationManager : NSObject
	{
		/// <summary>
		/// Whether location services are on (never, here).
		/// </summary>
		public static bool LocationServicesEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// The app's permission (never asked for, since services are off).
		/// </summary>
		public static CLAuthorizationStatus Status
		{
			get { return CLAuthorizationStatus.NotDetermined; }
		}

		/// <summary>
		/// Asks for permission while the app is in use; with services off nothing is asked.
		/// </summary>
		public void RequestWhenInUseAuthorization()
		{
		}
	}
}

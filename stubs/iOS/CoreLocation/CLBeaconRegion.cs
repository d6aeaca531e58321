// Stand-in of iOS's CoreLocation.CLRegion and CLBeaconRegion (host): the regions of beacons the app watches for.
using Foundation;

namespace CoreLocation
{
	/// <summary>
	/// A region the app watches, known by its identifier.
	/// </summary>
	public class CLRegion : NSObject
	{
		/// <summary>
		/// The region's identifier.
		/// </summary>
		public string Identifier { get; protected set; }
	}

	/// <summary>
	/// The region of the beacons with a UUID.
	/// </summary>
	public class CLBeaconRegion : CLRegion
	{
		/// <summary>
		/// The region of the beacons with the UUID, under the identifier.
		/// </summary>
		public CLBeaconRegion(NSUuid proximityUuid, string identifier)
		{
			ProximityUuid = proximityUuid;
			Identifier = identifier;
		}

		/// <summary>
		/// The beacons' UUID.
		/// </summary>
		public NSUuid ProximityUuid { get; private set; }
	}
}

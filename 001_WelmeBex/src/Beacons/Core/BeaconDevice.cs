using CoreLocation;

namespace WelmeBex.Beacons.Core
{
	/// <summary>
	/// A beacon the user has paired with a vehicle: its identifier, and the name shown for it.
	/// </summary>
	public sealed class BeaconDevice
	{
		#region Public properties

		/// <summary>
		/// The identifier of the beacon's region.
		/// </summary>
		public string Identifier { get; set; }

		/// <summary>
		/// The name the user gave the beacon; empty when none.
		/// </summary>
		public string DisplayName { get; set; }

		#endregion
	}

	/// <summary>
	/// The beacons of a beacon region.
	/// </summary>
	public static class BeaconRegionExtensions
	{
		#region Public methods

		/// <summary>
		/// The identifier of the region's beacons.
		/// </summary>
		public static string GetBeaconIdentifier(this CLBeaconRegion region)
		{
			return region.Identifier;
		}

		#endregion
	}
}

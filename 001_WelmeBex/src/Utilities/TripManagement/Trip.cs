using WelmeBex.Utilities.Locations;

namespace WelmeBex.Utilities.TripManagement
{
	/// <summary>
	/// One recorded trip: when, and where it started and ended.
	/// </summary>
	public class Trip
	{
		/// <summary>
		/// The date of the trip as shown to the user.
		/// </summary>
		public string DateString { get; set; }

		/// <summary>
		/// Where the trip started.
		/// </summary>
		public Location StartLocation { get; set; }

		/// <summary>
		/// Where the trip ended (where the vehicle was parked).
		/// </summary>
		public Location EndLocation { get; set; }
	}
}

namespace WelmeBex.Utilities.TripManagement
{
	/// <summary>
	/// The trips of a vehicle returned by a query, newest first.
	/// </summary>
	public class TripLog
	{
		/// <summary>
		/// The trips.
		/// </summary>
		public Trip[] TripStatistics { get; set; }
	}
}

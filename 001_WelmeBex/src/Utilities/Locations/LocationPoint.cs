namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// A logged GPS position.
	/// </summary>
	public class LocationPoint
	{
		/// <summary>
		/// The position at the given degrees.
		/// </summary>
		public LocationPoint(double latitude, double longitude)
		{
			this.Latitude = latitude;
			this.Longitude = longitude;
		}

		/// <summary>
		/// Degrees north of the equator.
		/// </summary>
		public double Latitude { get; private set; }

		/// <summary>
		/// Degrees east of Greenwich.
		/// </summary>
		public double Longitude { get; private set; }
	}
}

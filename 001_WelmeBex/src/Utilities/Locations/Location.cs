using CoreLocation;

namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// A position on the earth in degrees.
	/// </summary>
	public class Location
	{
		/// <summary>
		/// Degrees north of the equator.
		/// </summary>
		public double Latitude { get; private set; }

		/// <summary>
		/// Degrees east of Greenwich.
		/// </summary>
		public double Longitude { get; private set; }

		/// <summary>
		/// The position as a CoreLocation location.
		/// </summary>
		public CLLocation LocationObject
		{
			get { return new CLLocation(this.Latitude, this.Longitude); }
		}

		/// <summary>
		/// Moves the position to the given degrees.
		/// </summary>
		public void SetCoordinates(double latitude, double longitude)
		{
			this.Latitude = latitude;
			this.Longitude = longitude;
		}
	}
}

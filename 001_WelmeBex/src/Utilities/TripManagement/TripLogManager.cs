using System.Globalization;
using System.IO;
using System.Linq;
using WelmeBex.Utilities.Locations;

namespace WelmeBex.Utilities.TripManagement
{
	/// <summary>
	/// The recorded trips of each vehicle, kept in Trips/NAME.csv under the app's data folder, one
	/// trip a line, oldest first: date, start latitude, start longitude, end latitude, end longitude.
	/// </summary>
	public sealed class TripLogManager
	{
		private static readonly TripLogManager shared = new TripLogManager();

		/// <summary>
		/// The one trip log manager of the app.
		/// </summary>
		public static TripLogManager Shared
		{
			get { return shared; }
		}

		/// <summary>
		/// How many trips the named vehicle has.
		/// </summary>
		public long TripCountForVehicleName(string vehicleName)
		{
			return readLines(vehicleName).Length;
		}

		/// <summary>
		/// The trips from number first to number last (1 is the newest); null when there are none.
		/// </summary>
		public TripLog QueryTripLog(string vehicleName, long first, long last)
		{
			string[] lines = readLines(vehicleName);
			Trip[] trips = lines.Reverse().Skip((int)first - 1).Take((int)(last - first + 1)).Select(parse).ToArray();
			return trips.Length == 0 ? null : new TripLog { TripStatistics = trips };
		}

		/// <summary>
		/// Adds the trip to the named vehicle's trips, as its newest.
		/// </summary>
		public void AddTrip(string vehicleName, Trip trip)
		{
			string path = tripsPath(vehicleName);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.AppendAllLines(path, new[] { trip.DateString + "," + coordinates(trip.StartLocation) + "," + coordinates(trip.EndLocation) });
		}

		private static string tripsPath(string vehicleName)
		{
			return Path.Combine(ApplicationPaths.ApplicationDataPath, "Trips", vehicleName + ".csv");
		}

		private static string[] readLines(string vehicleName)
		{
			string path = tripsPath(vehicleName);
			return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray() : new string[0];
		}

		private static string coordinates(Location location)
		{
			return location.Latitude.ToString(CultureInfo.InvariantCulture) + "," + location.Longitude.ToString(CultureInfo.InvariantCulture);
		}

		private static Trip parse(string line)
		{
			string[] cells = line.Split(',');
			return new Trip { DateString = cells[0].Trim(), StartLocation = location(cells[1], cells[2]), EndLocation = location(cells[3], cells[4]) };
		}

		private static Location location(string latitude, string longitude)
		{
			Location location = new Location();
			location.SetCoordinates(double.Parse(latitude, CultureInfo.InvariantCulture), double.Parse(longitude, CultureInfo.InvariantCulture));
			return location;
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace WelmeBex.Vehicles.Database
{
	/// <summary>
	/// The vehicles of a make (manufacturer and model year), with the database's version.
	/// </summary>
	public class VehicleMakeDatabase
	{
		private SQLiteConnection connection;

		internal void Open(string path)
		{
			connection = new SQLiteConnection(path);
			connection.CreateTable<DatabaseVersion>();
			connection.CreateTable<MakeVehicle>();
		}

		/// <summary>
		/// The database's version; null when it has none.
		/// </summary>
		public string GetVersion()
		{
			DatabaseVersion version = connection.Table<DatabaseVersion>().FirstOrDefault();
			return version == null ? null : version.Version;
		}

		/// <summary>
		/// The vehicles, by manufacturer and model year.
		/// </summary>
		public List<MakeVehicle> GetVehiclesByVehicleMake()
		{
			return connection.Table<MakeVehicle>().ToList().OrderBy(vehicle => vehicle.Manufacturer).ThenBy(vehicle => vehicle.ModelYear).ToList();
		}

		internal void Clear()
		{
			connection.DeleteAll<MakeVehicle>();
			connection.DeleteAll<DatabaseVersion>();
		}

		/// <summary>
		/// The version row.
		/// </summary>
		public class DatabaseVersion
		{
			public string Version { get; set; }
		}
	}

	/// <summary>
	/// A vehicle of a make database.
	/// </summary>
	public class MakeVehicle
	{
		public string Manufacturer { get; set; }

		public int ModelYear { get; set; }
	}
}

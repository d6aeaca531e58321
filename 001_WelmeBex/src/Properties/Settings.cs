using System.Linq;
using SQLite;
using WelmeBex.OBD2;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Properties
{
	/// <summary>
	/// The app's saved settings: the vehicles the user keeps, in the app's database.
	/// </summary>
	internal sealed class Settings
	{
		#region Private fields

		private readonly object sync = new object();
		private Vehicle[] primaryVehicles;

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's settings.
		/// </summary>
		internal static Settings Default { get; } = new Settings();

		/// <summary>
		/// The saved vehicles (read from the database the first time); setting them keeps them until
		/// <see cref="Save"/> writes them.
		/// </summary>
		internal Vehicle[] PrimaryVehicles
		{
			get
			{
				lock (this.sync)
				{
					if (this.primaryVehicles == null)
						this.primaryVehicles = connection().Table<PrimaryVehicle>().OrderBy(v => v.Id).ToList().Select(v => v.ToVehicle()).ToArray();
					return this.primaryVehicles;
				}
			}
			set
			{
				lock (this.sync)
					this.primaryVehicles = value;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Writes the saved vehicles to the database; each new one gets its number (<see cref="Vehicle.Id"/>).
		/// </summary>
		internal void Save()
		{
			SQLiteConnection db = connection();
			lock (this.sync)
			{
				db.RunInTransaction(() =>
				{
					db.DeleteAll<PrimaryVehicle>();
					foreach (Vehicle vehicle in this.PrimaryVehicles)
					{
						PrimaryVehicle row = new PrimaryVehicle { Id = vehicle.Id, VIN = vehicle.VIN, EnhancedSupport = vehicle.EnhancedSupport };
						if (row.Id == 0)
							db.Insert(row);
						else
							db.Insert(row, "OR REPLACE");
						vehicle.Id = row.Id;
					}
				});
			}
		}

		#endregion

		#region Private methods

		private static SQLiteConnection connection()
		{
			SQLiteConnection db = OBDSession.UnitOfWork.DataProvider;
			db.CreateTable<PrimaryVehicle>();
			return db;
		}

		#endregion

		#region PrimaryVehicle class

		/// <summary>
		/// A saved vehicle as a row of the database.
		/// </summary>
		[Table("PrimaryVehicles")]
		private sealed class PrimaryVehicle
		{
			[PrimaryKey, AutoIncrement]
			public int Id { get; set; }

			public string VIN { get; set; }

			public bool EnhancedSupport { get; set; }

			internal Vehicle ToVehicle()
			{
				Vehicle vehicle = new Vehicle(this.VIN) { Id = this.Id };
				vehicle.SetEnhancedSupport(this.EnhancedSupport);
				return vehicle;
			}
		}

		#endregion
	}
}

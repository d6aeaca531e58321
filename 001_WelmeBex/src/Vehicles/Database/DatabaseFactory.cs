using System;
using System.IO;
using WelmeBex.Utilities;

namespace WelmeBex.Vehicles.Database
{
	/// <summary>
	/// Opens the vehicle databases: one SQLite file per name in the app's data folder.
	/// </summary>
	public class DatabaseFactory
	{
		/// <summary>
		/// The database of that name; when the check finds it out of date, it is emptied, to be filled again.
		/// </summary>
		public T GetInstance<T>(string name, Func<T, bool> isOutOfDate) where T : VehicleMakeDatabase, new()
		{
			T database = new T();
			database.Open(Path.Combine(ApplicationPaths.ApplicationDataPath, name + ".sqlite"));
			if (isOutOfDate(database))
				database.Clear();
			return database;
		}
	}
}

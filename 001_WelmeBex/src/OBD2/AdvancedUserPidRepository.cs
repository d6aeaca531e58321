using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The user-defined parameters and the predefined manufacturer sets, kept in the database that
	/// <see cref="DataProvider"/> opens.
	/// </summary>
	public sealed class AdvancedUserPidRepository
	{
		internal AdvancedUserPidRepository(SQLiteConnection dataProvider)
		{
			this.DataProvider = dataProvider;
			dataProvider.CreateTable<AdvancedUserPID>();
			dataProvider.CreateTable<NameManufacturerCategory>();
		}

		/// <summary>
		/// The database connection the repository reads and writes through.
		/// </summary>
		public SQLiteConnection DataProvider { get; }

		/// <summary>
		/// Every user-defined parameter, in the order they were added.
		/// </summary>
		public List<AdvancedUserPID> GetAllAdvancedUserPids()
		{
			return this.DataProvider.Table<AdvancedUserPID>().OrderBy(pid => pid.Id).ToList();
		}

		/// <summary>
		/// Keeps a new parameter (and gives it its key).
		/// </summary>
		public void AddAdvancedUserPid(AdvancedUserPID pid, SQLiteConnection dataProvider)
		{
			dataProvider.Insert(pid);
		}

		/// <summary>
		/// Keeps the changes of a parameter kept before.
		/// </summary>
		public void UpdateAdvancedUserPid(AdvancedUserPID pid, SQLiteConnection dataProvider)
		{
			dataProvider.Update(pid);
		}

		/// <summary>
		/// Forgets a parameter.
		/// </summary>
		public void RemoveAdvancedUserPid(AdvancedUserPID pid, SQLiteConnection dataProvider)
		{
			dataProvider.Delete(pid);
		}

		/// <summary>
		/// Every predefined manufacturer set the database holds.
		/// </summary>
		public List<NameManufacturerCategory> GetAllNameManufacturerCategories()
		{
			return this.DataProvider.Table<NameManufacturerCategory>().ToList();
		}

		/// <summary>
		/// Keeps whether a predefined set is on.
		/// </summary>
		public void UpdateNameManufacturerCategory(NameManufacturerCategory category)
		{
			this.DataProvider.Update(category);
		}
	}
}

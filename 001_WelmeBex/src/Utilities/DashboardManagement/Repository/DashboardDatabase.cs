using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// The records of the dashboards (<see cref="DashboardData"/>) in the dashboard database of a folder
	/// (Dashboards.db), which also keeps the vehicles' links to them (<see cref="VehicleDashboardDatabase"/>).
	/// </summary>
	internal sealed class DashboardDatabase
	{
		#region Private fields

		private readonly string path;

		#endregion

		#region Initialization

		/// <summary>
		/// The database of the folder (made as first written).
		/// </summary>
		internal DashboardDatabase(string databaseDirectory)
		{
			this.path = Path.Combine(databaseDirectory, "Dashboards.db");
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Opens the database, with its tables.
		/// </summary>
		internal SQLiteConnection Open()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(this.path));
			SQLiteConnection connection = new SQLiteConnection(this.path);
			connection.CreateTable<DashboardData>();
			connection.CreateTable<VehicleDashboard>();
			return connection;
		}

		/// <summary>
		/// Records a dashboard; the result holds the id it was given.
		/// </summary>
		internal TransactionResult<DashboardData> InsertDashboard(string name, string filename, bool isLinked = true)
		{
			DashboardData dashboard = new DashboardData { Name = name, Filename = filename, IsLinked = isLinked };
			using (SQLiteConnection connection = this.Open())
			{
				connection.Insert(dashboard);
			}
			return new TransactionResult<DashboardData>(dashboard, dashboard.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The record of the id; null when there is none.
		/// </summary>
		internal DashboardData GetDashboard(string id)
		{
			return this.GetDashboard(int.Parse(id, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The record of the id; null when there is none.
		/// </summary>
		internal DashboardData GetDashboard(int id)
		{
			using (SQLiteConnection connection = this.Open())
			{
				return connection.Find<DashboardData>(id);
			}
		}

		/// <summary>
		/// Every recorded dashboard, as a page of its file (not loaded yet).
		/// </summary>
		internal IEnumerable<DashboardInformation> GetDashboards()
		{
			using (SQLiteConnection connection = this.Open())
			{
				return connection.Table<DashboardData>().ToList().Select(asPage).ToList();
			}
		}

		/// <summary>
		/// The recorded dashboards of the ids, as pages of their files (not loaded yet).
		/// </summary>
		internal IEnumerable<DashboardInformation> GetDashboards(IEnumerable<string> ids)
		{
			return ids.Select(this.GetDashboard).Where(dashboard => dashboard != null).Select(asPage).ToList();
		}

		/// <summary>
		/// The record of the dashboard kept in the file; null when there is none.
		/// </summary>
		internal DashboardData GetDashboardWithFilename(string filename)
		{
			using (SQLiteConnection connection = this.Open())
			{
				return connection.Table<DashboardData>().Where(dashboard => dashboard.Filename == filename).FirstOrDefault();
			}
		}

		/// <summary>
		/// Gives the dashboard of the id another name.
		/// </summary>
		internal void RenameDashboard(int id, string name)
		{
			using (SQLiteConnection connection = this.Open())
			{
				connection.Execute("UPDATE Dashboard SET Name = ? WHERE Id = ?", name, id);
			}
		}

		/// <summary>
		/// Removes the dashboard's record and the vehicles' links to it.
		/// </summary>
		internal void DeleteDashboard(int id)
		{
			using (SQLiteConnection connection = this.Open())
			{
				connection.Delete<DashboardData>(id);
				connection.Execute("DELETE FROM VehicleDashboard WHERE DashboardUniqueIdentifier = ?", id.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		#endregion

		#region Private methods

		private static DashboardInformation asPage(DashboardData dashboard)
		{
			return new DashboardPage(dashboard.Filename) { DashboardId = dashboard.Id, Name = dashboard.Name };
		}

		#endregion
	}
}

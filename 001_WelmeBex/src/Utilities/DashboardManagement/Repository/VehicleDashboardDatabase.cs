using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLite;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// The links of the vehicles (by VIN) to the dashboards, kept in the dashboard database
	/// (<see cref="DashboardDatabase"/>).
	/// </summary>
	internal sealed class VehicleDashboardDatabase
	{
		#region Private fields

		private readonly DashboardDatabase database;

		#endregion

		#region Initialization

		/// <summary>
		/// The links kept in the dashboard database of the folder.
		/// </summary>
		internal VehicleDashboardDatabase(string databaseDirectory)
		{
			this.database = new DashboardDatabase(databaseDirectory);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The ids of the dashboards linked to the vehicle, in the order they were linked.
		/// </summary>
		internal IEnumerable<string> GetDashboardIdsForVehicle(string vin)
		{
			using (SQLiteConnection connection = this.database.Open())
			{
				return connection.Table<VehicleDashboard>().Where(link => link.VIN == vin).OrderBy(link => link.Id).ToList().Select(link => link.DashboardUniqueIdentifier).ToList();
			}
		}

		/// <summary>
		/// Links a vehicle to a dashboard.
		/// </summary>
		internal void InsertVehicleDashboard(VehicleDashboard vehicleDashboard)
		{
			using (SQLiteConnection connection = this.database.Open())
			{
				connection.Insert(vehicleDashboard);
			}
		}

		/// <summary>
		/// Removes the link of that id.
		/// </summary>
		internal void DeleteLink(string vehicleDashboardId)
		{
			using (SQLiteConnection connection = this.database.Open())
			{
				connection.Execute("DELETE FROM VehicleDashboard WHERE Id = ?", vehicleDashboardId);
			}
		}

		/// <summary>
		/// Removes the links of a vehicle to a dashboard (of every vehicle, when vin is null); returns how many
		/// links the dashboard has left.
		/// </summary>
		internal int DeleteLinks(string vin, int dashboardId)
		{
			string id = dashboardId.ToString(CultureInfo.InvariantCulture);
			using (SQLiteConnection connection = this.database.Open())
			{
				if (vin == null)
					connection.Execute("DELETE FROM VehicleDashboard WHERE DashboardUniqueIdentifier = ?", id);
				else
					connection.Execute("DELETE FROM VehicleDashboard WHERE DashboardUniqueIdentifier = ? AND (VIN = ? OR Id = ?)", id, vin, vin);
				return connection.Table<VehicleDashboard>().Count(link => link.DashboardUniqueIdentifier == id);
			}
		}

		/// <summary>
		/// Removes the links of a vehicle (of every vehicle, when vin is null).
		/// </summary>
		internal void DeleteLinksOfVehicle(string vin)
		{
			using (SQLiteConnection connection = this.database.Open())
			{
				if (vin == null)
					connection.DeleteAll<VehicleDashboard>();
				else
					connection.Execute("DELETE FROM VehicleDashboard WHERE VIN = ?", vin);
			}
		}

		#endregion
	}
}

using System.Collections.Generic;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Makes the default dashboards of vehicles.
	/// </summary>
	interface ICreateDefaultDashboards
	{
		void CreateDefaultDashboardsForVehicle(Vehicle vehicle);

		void CreateDefaultDashboardsForVehicles(IList<Vehicle> vehicles);
	}

	/// <summary>
	/// Loads the dashboards of the active vehicle.
	/// </summary>
	interface ILoadDashboardsForActiveVehicle
	{
		/// <summary>
		/// Loads them, the page of the index being the one to show.
		/// </summary>
		void LoadDashboardsForActiveVehicle(int activePageIndex);
	}
}

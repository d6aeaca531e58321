using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// The dashboards of a vehicle known by its VIN: the helper of its pages, and the links of the pages shown for it.
	/// </summary>
	internal sealed class VehicleDashboardManager
	{
		#region Private fields

		private static readonly ConcurrentDictionary<string, VehicleDashboardManager> managers = new ConcurrentDictionary<string, VehicleDashboardManager>();

		#endregion

		#region Initialization

		private VehicleDashboardManager()
		{
			this.DashboardHelper = new DashboardHelper(FileSystemService.UserDocumentsFolderPath, Mobile.Applications.Components.VehicleManagement.Instance);
		}

		#endregion

		#region Internal members

		/// <summary>
		/// The helper of the vehicle's pages.
		/// </summary>
		internal DashboardHelper DashboardHelper { get; }

		/// <summary>
		/// The manager of the vehicle's dashboards; null for a vehicle without a VIN.
		/// </summary>
		internal static VehicleDashboardManager For(Vehicle vehicle)
		{
			return vehicle == null || vehicle.VIN == null ? null : managers.GetOrAdd(vehicle.VIN, vin => new VehicleDashboardManager());
		}

		/// <summary>
		/// Handles dashboards loaded for a vehicle: links the recorded pages that the dashboard manager (the sender)
		/// shows to the vehicle, where they are not linked yet.
		/// </summary>
		internal static void PageLoadedHandler(object sender, LoadEventArgs e)
		{
			DashboardManager manager = sender as DashboardManager;
			if (manager == null || e.Scope != TransactionScope.Dashboards || e.Vehicle == null || e.Vehicle.VIN == null)
				return;

			VehicleDashboardDatabase links = new VehicleDashboardDatabase(manager.DatabaseDirectory);
			var linked = links.GetDashboardIdsForVehicle(e.Vehicle.VIN).ToList();
			foreach (DashboardPage page in manager.ActivePages.Where(p => p.DashboardId > 0))
			{
				string id = page.DashboardId.ToString(CultureInfo.InvariantCulture);
				if (!linked.Contains(id))
					links.InsertVehicleDashboard(new VehicleDashboard { VIN = e.Vehicle.VIN, DashboardUniqueIdentifier = id });
			}
		}

		#endregion
	}

	/// <summary>
	/// What was loaded for a vehicle.
	/// </summary>
	internal sealed class LoadEventArgs : System.EventArgs
	{
		/// <summary>
		/// The vehicle loaded for.
		/// </summary>
		internal Vehicle Vehicle { get; set; }

		/// <summary>
		/// What was loaded.
		/// </summary>
		internal object Result { get; set; }

		/// <summary>
		/// The kind of records loaded.
		/// </summary>
		internal TransactionScope Scope { get; set; }
	}

	/// <summary>
	/// The kinds of records of a vehicle.
	/// </summary>
	internal enum TransactionScope
	{
		Dashboards
	}

	/// <summary>
	/// The parts of a vehicle that the dashboards keep.
	/// </summary>
	internal static class VehicleDashboardExtensions
	{
		/// <summary>
		/// The vehicle's dashboard manager (null for a vehicle without a VIN, and for any other part).
		/// </summary>
		internal static T Get<T>(this Vehicle vehicle) where T : class
		{
			return VehicleDashboardManager.For(vehicle) as T;
		}
	}
}

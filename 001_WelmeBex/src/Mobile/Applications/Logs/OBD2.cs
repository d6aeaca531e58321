using System.Linq;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// What the graphs ask about vehicles.
	/// </summary>
	static class OBD2
	{
		/// <summary>
		/// The name (VIN) of the connected vehicle when the calibration ID is one it reports; null otherwise.
		/// </summary>
		internal static string GetVehicleName(string calibrationId)
		{
			Vehicle vehicle = VehicleManager.DefaultVehicle;
			if (vehicle == null || !VehicleManagement.Instance.VehicleData.CalibrationIDs.Contains(calibrationId))
			{
				return null;
			}
			return vehicle.VIN;
		}
	}
}

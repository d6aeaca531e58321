using WelmeBex.OBD2;
using WelmeBex.OBD2.Enhanced;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A vehicle the scan tool connects to, known by its VIN.
	/// </summary>
	public class Vehicle
	{
		#region Initialization

		/// <summary>
		/// The vehicle with the given VIN (null: a vehicle that gives none).
		/// </summary>
		public Vehicle(string vin)
		{
			this.VIN = vin;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The vehicle identification number; null when the vehicle does not give it.
		/// </summary>
		public string VIN { get; }

		/// <summary>
		/// The manufacturer network recorded for the vehicle; null until one is recorded.
		/// </summary>
		public EnhancedNetwork EnhancedNetwork { get; set; }

		/// <summary>
		/// The name the vehicle's trips and logs are kept under: its VIN.
		/// </summary>
		public string Name
		{
			get { return this.VIN; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The vehicle last connected to: the vehicle of the scan tool's connection.
		/// </summary>
		public static Vehicle LoadLastActiveVehicleFromDB()
		{
			return VehicleManager.DefaultVehicle;
		}

		/// <summary>
		/// Keeps the CAN address of the vehicle's module, ecu, in the preferences under key.
		/// </summary>
		public void SupportedOemsChangedUpdate(string key, EcuId ecu)
		{
			PreferenceStore.Shared.Set(key, string.Empty, ecu.ToString());
		}

		#endregion
	}
}

using System.Collections.Generic;
using WelmeBex.OBD2.Enhanced;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A vehicle with its systems, as identified on connecting.
	/// </summary>
	public sealed class VehicleWithEnhancedSupportFlag
	{
		#region Initialization

		/// <summary>
		/// The vehicle, with systems that have no options to pick.
		/// </summary>
		public VehicleWithEnhancedSupportFlag(Vehicle vehicle)
		{
			this.Vehicle = vehicle;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The vehicle.
		/// </summary>
		public Vehicle Vehicle { get; }

		/// <summary>
		/// The vehicle's systems.
		/// </summary>
		public VehicleSystem VehicleSystem { get; } = new VehicleSystem();

		/// <summary>
		/// The vehicle's manufacturer modules that have enhanced parameters, as the installed enhanced definitions
		/// give them (none is installed: the list stays empty).
		/// </summary>
		public IList<EnhancedModule> EnhancedPIDModules { get; } = new List<EnhancedModule>();

		/// <summary>
		/// The module the vehicle's data parameters are asked of, as recorded for the vehicle.
		/// </summary>
		public VehicleDpid Dpid { get; } = new VehicleDpid();

		#endregion
	}
}

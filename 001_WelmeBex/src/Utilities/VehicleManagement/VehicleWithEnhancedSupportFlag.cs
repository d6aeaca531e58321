using System.Collections.Generic;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Resources;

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

		/// <summary>
		/// The vehicle as a list shows it: its model year, maker and model as the VIN records them, and its VIN.
		/// </summary>
		public string Label
		{
			get
			{
				Vehicle vehicle = this.Vehicle;
				return vehicle.VIN == null ? Localizer.S("Vehicle without VIN") : string.Join(" ", vehicle.Year, vehicle.Make, vehicle.BaseModel, vehicle.VIN);
			}
		}

		/// <summary>
		/// Whether the vehicle has enhanced (manufacturer) data.
		/// </summary>
		public bool EnhancedSupport
		{
			get { return this.Vehicle.EnhancedSupport; }
		}

		/// <summary>
		/// The title of the message that a vehicle has no enhanced data.
		/// </summary>
		public static string NoSupportCheckMessageTitle
		{
			get { return Localizer.S("Enhanced Data"); }
		}

		/// <summary>
		/// The message that a vehicle has no enhanced data.
		/// </summary>
		public static string NoSupportCheckMessage
		{
			get { return Localizer.S("Enhanced Data is not supported for your vehicle at this time."); }
		}

		#endregion
	}
}

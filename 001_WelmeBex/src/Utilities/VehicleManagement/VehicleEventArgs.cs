using System;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A known vehicle has connected.
	/// </summary>
	public sealed class VehicleEventArgs : EventArgs
	{
		#region Initialization

		internal VehicleEventArgs(VehicleWithEnhancedSupportFlag vehicleWithEnhancedSupportFlag)
		{
			this.VehicleWithEnhancedSupportFlag = vehicleWithEnhancedSupportFlag;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The vehicle, with its systems.
		/// </summary>
		public VehicleWithEnhancedSupportFlag VehicleWithEnhancedSupportFlag { get; }

		/// <summary>
		/// Whether the user is told which vehicle connected: so when it is the vehicle connected last time
		/// (picked before, not now).
		/// </summary>
		/// <summary>
		/// The vehicle.
		/// </summary>
		public Vehicle Vehicle
		{
			get
			{
				return this.VehicleWithEnhancedSupportFlag.Vehicle;
			}
		}

		public bool ShowPriorVehicleConfirmation
		{
			get
			{
				return this.VehicleWithEnhancedSupportFlag.Vehicle.VIN != null;
			}
		}

		#endregion
	}
}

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

		#endregion
	}
}

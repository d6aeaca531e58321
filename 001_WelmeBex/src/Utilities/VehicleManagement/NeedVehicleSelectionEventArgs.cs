using System;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A vehicle with no configuration of its own has connected: the user picks or makes one.
	/// </summary>
	public sealed class NeedVehicleSelectionEventArgs : EventArgs
	{
		#region Initialization

		internal NeedVehicleSelectionEventArgs(VehicleWithEnhancedSupportFlag vehicleWithEnhancedSupportFlag)
		{
			this.VehicleWithEnhancedSupportFlag = vehicleWithEnhancedSupportFlag;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The vehicle as identified (its VIN null when it gives none).
		/// </summary>
		public VehicleWithEnhancedSupportFlag VehicleWithEnhancedSupportFlag { get; }

		#endregion
	}
}

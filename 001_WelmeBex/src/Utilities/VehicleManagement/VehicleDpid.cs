namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The module the vehicle's data parameters are asked of, as recorded for the vehicle.
	/// </summary>
	public sealed class VehicleDpid
	{
		internal VehicleDpid()
		{
		}

		/// <summary>
		/// The address (e.g. "7E8") of the module recorded for the vehicle
		/// (<see cref="Vehicle.SupportedOemsChangedUpdate"/> under <see cref="Constants.PREFERENCE_VEHICLE_CAN_ADDRESS"/>);
		/// null when none is recorded.
		/// </summary>
		public string PhysicalModuleAddress
		{
			get { return PreferenceStore.Shared.GetValueOrDefault<string>(Constants.PREFERENCE_VEHICLE_CAN_ADDRESS, null); }
		}
	}
}

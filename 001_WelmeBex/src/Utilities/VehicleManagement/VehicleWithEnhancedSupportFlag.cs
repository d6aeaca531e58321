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

		#endregion
	}
}

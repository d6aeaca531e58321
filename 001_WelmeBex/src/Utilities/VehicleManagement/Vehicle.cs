using WelmeBex.OBD2.Enhanced;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A vehicle the app knows.
	/// </summary>
	public class Vehicle
	{
		/// <summary>
		/// The manufacturer network recorded for the vehicle; null until one is recorded.
		/// </summary>
		public EnhancedNetwork EnhancedNetwork { get; set; }
	}
}

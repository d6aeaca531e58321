using System.Collections.Generic;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The systems of a vehicle model, with the options (engine, transmission, ...) the user picks among.
	/// </summary>
	public sealed class VehicleSystem
	{
		#region Public properties

		/// <summary>
		/// The options to pick among; empty when the model has none to pick.
		/// </summary>
		public List<string> Options { get; } = new List<string>();

		#endregion
	}
}

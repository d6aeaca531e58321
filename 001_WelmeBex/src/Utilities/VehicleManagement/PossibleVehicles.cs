using System.Collections.Generic;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The vehicles that a vehicle may be, to choose among.
	/// </summary>
	public sealed class PossibleVehicles : List<VehicleWithEnhancedSupportFlag>
	{
		#region Initialization

		/// <summary>
		/// The vehicles of the class (kind) named, to choose among.
		/// </summary>
		public PossibleVehicles(string className, IEnumerable<VehicleWithEnhancedSupportFlag> vehicles) : base(vehicles)
		{
			this.ClassName = className;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// What the vehicles are, as the choice is titled.
		/// </summary>
		public string ClassName { get; }

		#endregion
	}
}

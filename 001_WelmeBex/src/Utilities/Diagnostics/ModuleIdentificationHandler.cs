using WelmeBex.OBD2;

namespace WelmeBex.Utilities.Diagnostics
{
	/// <summary>
	/// What the vehicle's modules told about the vehicle.
	/// </summary>
	internal static class ModuleIdentificationHandler
	{
		#region Internal properties

		/// <summary>
		/// The VIN the vehicle gave on connecting; null when it gave none.
		/// </summary>
		internal static string VehicleIdentification
		{
			get
			{
				return ScanTool.Instance.ConnectionDetails.Vin;
			}
		}

		#endregion
	}
}

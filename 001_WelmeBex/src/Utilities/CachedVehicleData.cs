using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// What is known of the connected vehicle and of the scan tool it is read through.
	/// </summary>
	public static class CachedVehicleData
	{
		/// <summary>
		/// Seconds the engine ECU is given to report its codes after the engine is shut off or idles.
		/// </summary>
		public const int ECMShutOffIdleCodeCounter = 30;

		/// <summary>
		/// The connected vehicle's general information, from the VIN it gave.
		/// </summary>
		public static VehicleGeneralInfo VehicleGeneralInfo
		{
			get
			{
				return new VehicleGeneralInfo(ScanTool.Instance.ConnectionDetails.Vin);
			}
		}

		/// <summary>
		/// The scan tool hardware and the link and protocol it uses.
		/// </summary>
		public static ScanToolHardware ScanToolHardware
		{
			get
			{
				return new ScanToolHardware(ScanTool.Instance.ElmVariant, ScanTool.Instance.ConnectedProtocol);
			}
		}
	}
}

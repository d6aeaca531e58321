using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// An ECU of a vehicle, with what is kept for it.
	/// </summary>
	public sealed class VehicleEcu
	{
		private readonly Vehicle vehicle;

		private VehicleEcu(Vehicle vehicle, EcuId ecu)
		{
			this.vehicle = vehicle;
			this.ECU = ecu;
		}

		/// <summary>
		/// The ECU.
		/// </summary>
		public EcuId ECU { get; }

		/// <summary>
		/// The parameters saved for the reports of this vehicle's ECU.
		/// </summary>
		public ReportingPersistence PIDsToUseForReporting
		{
			get { return new ReportingPersistence(this.vehicle.VIN, this.ECU); }
		}

		/// <summary>
		/// The vehicle's ECUs that answered the scan tool, in address order; none while it is not the vehicle
		/// connected.
		/// </summary>
		internal static IList<VehicleEcu> AllOf(Vehicle vehicle)
		{
			if (!IsConnected(vehicle))
				return new List<VehicleEcu>();
			return ScanTool.Instance.AnsweringEcus.Select(ecu => new VehicleEcu(vehicle, ecu)).ToList();
		}

		/// <summary>
		/// The vehicle's ECU; null for none (or an unknown one) and while the vehicle is not connected.
		/// </summary>
		internal static VehicleEcu Of(Vehicle vehicle, EcuId ecu)
		{
			return ecu == null || ecu.IsUnknown || !IsConnected(vehicle) ? null : new VehicleEcu(vehicle, ecu);
		}

		private static bool IsConnected(Vehicle vehicle)
		{
			ConnectionStatusDetails details = ScanTool.Instance.ConnectionDetails;
			return details.ConnectionStatus != ConnectionStatus.Disconnected && details.Vin == vehicle.VIN;
		}
	}
}

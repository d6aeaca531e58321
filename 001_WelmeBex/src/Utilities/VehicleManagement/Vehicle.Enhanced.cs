using System.Collections.Generic;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// How the vehicle is worked with for its enhanced data: its air-flow protocol, whether it is a demonstration,
	/// its primary ECU's headers and the dashboards it requires.
	/// </summary>
	public partial class Vehicle
	{
		/// <summary>
		/// How the engine's air flow is known: measured (a mass air flow sensor, PID 10) or from the intake
		/// manifold's pressure.
		/// </summary>
		public VehicleConnectionProtocolType VehicleConnectionProtocolType
		{
			get { return ScanTool.Instance.SupportsCurrentDataPid(0x10) ? VehicleConnectionProtocolType.MAFProtocol : VehicleConnectionProtocolType.IMAPProtocolM; }
		}

		/// <summary>
		/// Whether the vehicle is shown without an adapter (a demonstration): the scan tool is connected to none.
		/// </summary>
		public bool IsDemoVehicle
		{
			get { return ScanTool.Instance.GetElmDevice() == null; }
		}

		/// <summary>
		/// The headers of the primary ECU's requests and replies.
		/// </summary>
		public EcuHeaderInfo PrimaryECUHeaderInfo
		{
			get
			{
				VehicleEcu ecu = this.PrimaryECU;
				return new EcuHeaderInfo(ecu == null ? null : ecu.ECU.Address);
			}
		}

		/// <summary>
		/// The dashboards the vehicle requires.
		/// </summary>
		public List<DashboardIdentifier> RequiredDashboardInformation { get; } = new List<DashboardIdentifier>();
	}

	/// <summary>
	/// How the engine's air flow is known.
	/// </summary>
	public enum VehicleConnectionProtocolType
	{
		/// <summary>
		/// From the mass air flow sensor.
		/// </summary>
		MAFProtocol,

		/// <summary>
		/// From the intake manifold's absolute pressure.
		/// </summary>
		IMAPProtocolM
	}

	/// <summary>
	/// The dashboards a vehicle may require.
	/// </summary>
	public enum DashboardIdentifier
	{
		/// <summary>
		/// The GMLAN High Speed 2/3 dashboard, with enhanced data.
		/// </summary>
		GMLAN69Enhanced
	}

	/// <summary>
	/// An ECU's headers, in hex digits: its replies' (its address) and its requests' (on 11-bit CAN, the reply
	/// header less 8).
	/// </summary>
	public sealed class EcuHeaderInfo
	{
		internal EcuHeaderInfo(string receiveAddress)
		{
			this.HexReceiveAddress = receiveAddress;
			int address;
			if (receiveAddress != null && receiveAddress.Length == 3 && int.TryParse(receiveAddress, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out address))
				this.HexTransmitAddress = (address - 8).ToString("X3", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The header of the ECU's replies; null for no ECU.
		/// </summary>
		public string HexReceiveAddress { get; private set; }

		/// <summary>
		/// The header of the requests to the ECU; null when not on 11-bit CAN.
		/// </summary>
		public string HexTransmitAddress { get; private set; }
	}
}

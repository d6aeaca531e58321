using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The scan tool hardware: its kind, the link it is reached over and the vehicle protocol it uses.
	/// </summary>
	public sealed class ScanToolHardware
	{
		private readonly ElmVariant variant;
		private readonly CommunicationProtocol protocol;

		internal ScanToolHardware(ElmVariant variant, CommunicationProtocol protocol)
		{
			this.variant = variant;
			this.protocol = protocol;
		}

		/// <summary>
		/// The kind of hardware: the scan tool talks to ELM327-style adapters only.
		/// </summary>
		public ScanToolType HardwareType
		{
			get
			{
				return ScanToolType.ELM327;
			}
		}

		/// <summary>
		/// Whether the hardware speaks the manufacturer protocols of VW vehicles; the ELM327 adapters speak
		/// the OBD-II protocols (<see cref="CommunicationProtocol"/>) only.
		/// </summary>
		public bool SupportsVWProtocol
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The family of the protocol the vehicle answers on; Unknown while not connected.
		/// </summary>
		public ScanToolProtocol ProtocolType
		{
			get
			{
				switch (this.protocol)
				{
					case CommunicationProtocol.Unknown:
					case CommunicationProtocol.AUTO:
						return ScanToolProtocol.Unknown;
					case CommunicationProtocol.SAEJ1850PWM:
					case CommunicationProtocol.SAEJ1850VPWOBDII:
						return ScanToolProtocol.J1850;
					case CommunicationProtocol.ISO9141:
						return ScanToolProtocol.ISO9141;
					case CommunicationProtocol.ISO14230KWP5Baud:
					case CommunicationProtocol.ISO14230KWPFast:
						return ScanToolProtocol.KWP2000;
					default:
						return ScanToolProtocol.CAN;
				}
			}
		}

		/// <summary>
		/// The link the adapter is reached over.
		/// </summary>
		public ScanToolConnectionType ConnectionType
		{
			get
			{
				return this.variant == ElmVariant.Elm327Wifi ? ScanToolConnectionType.WiFi : ScanToolConnectionType.Bluetooth;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The ECUs that answered when the scan tool connected (<see cref="ScanTool.SelectECU"/>). A handler may set
	/// <see cref="SelectedEcu"/> to have every later request answered by that ECU only; left unset (or set to
	/// <see cref="EcuId.Unknown"/>), value reads use the first ECU in address order and trouble-code reads
	/// gather the codes of every ECU.
	/// </summary>
	public sealed class SelectedECUEventArgs : EventArgs
	{
		private readonly ReadOnlyCollection<EcuId> availableEcus;

		internal SelectedECUEventArgs(IList<EcuId> availableEcus, CommunicationProtocol protocol)
		{
			this.availableEcus = new ReadOnlyCollection<EcuId>(new List<EcuId>(availableEcus));
			this.HighestAllowedProtocol = protocol;
			this.SelectedEcu = EcuId.Unknown;
		}

		/// <summary>
		/// The ECUs that answered, in address order.
		/// </summary>
		public IEnumerable<EcuId> AvailableEcus
		{
			get
			{
				return this.availableEcus;
			}
		}

		/// <summary>
		/// The ECU that should answer the requests; <see cref="EcuId.Unknown"/> for the automatic choice.
		/// </summary>
		public EcuId SelectedEcu { get; set; }

		/// <summary>
		/// The position of <see cref="SelectedEcu"/> in <see cref="AvailableEcus"/>; -1 for the automatic choice.
		/// </summary>
		public int Index
		{
			get
			{
				return this.SelectedEcu == null || this.SelectedEcu.IsUnknown ? -1 : this.availableEcus.IndexOf(this.SelectedEcu);
			}
		}

		/// <summary>
		/// The protocol the ECUs answered on; a selection applies to connections on this protocol.
		/// </summary>
		public CommunicationProtocol HighestAllowedProtocol { get; }

		/// <summary>
		/// Whether a single ECU answered.
		/// </summary>
		public bool IsOnlyECUForVehicle
		{
			get
			{
				return this.availableEcus.Count == 1;
			}
		}
	}
}

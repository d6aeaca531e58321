using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// A manufacturer ("enhanced") network definition: the bus it is reached on, and the warnings the user reads
	/// before the app talks to it.
	/// </summary>
	public sealed class EnhancedNetwork : IIdentification
	{
		/// <summary>
		/// The bus the network is reached on.
		/// </summary>
		public CommunicationInterface Interface { get; set; }

		/// <summary>
		/// Whether talking to the network opens an elevated (programming) session on its modules.
		/// </summary>
		public bool ElevatedSession { get; set; }

		/// <summary>
		/// The warning shown before an elevated session is opened.
		/// </summary>
		public string ElevatedSessionWarning { get; set; }

		/// <summary>
		/// What talking to the network may do to the vehicle.
		/// </summary>
		public string CommunicationHarmfulSideEffects { get; set; }

		/// <summary>
		/// What leaving the warnings with Back does.
		/// </summary>
		public string BackButtonInformation { get; set; }

		/// <summary>
		/// The network's attribute of the given kind: its <see cref="CommunicationInterface"/>; the default of any
		/// other kind.
		/// </summary>
		public T GetAttribute<T>()
		{
			return this.Interface is T attribute ? attribute : default(T);
		}

		/// <summary>
		/// The known network definition that stands for this one (the first reached on the same bus); null when
		/// none is known.
		/// </summary>
		public IIdentification Normalize(IList<EcuId> devices, EnhancedNetworkCollection networks)
		{
			return networks.FirstOrDefault(n => n.Interface == this.Interface);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// The manufacturer ("enhanced") diagnostics of the connected vehicle: the network definitions known for it,
	/// its modules, and the groups of modules those networks reach on each protocol. The definitions come with the
	/// enhanced diagnostics add-ons: the installed ones are added to <see cref="EnhancedNetworks"/>.
	/// </summary>
	public sealed class EnhancedDiagnostic
	{
		private int retrieving;

		/// <summary>
		/// The network definitions known for the vehicle.
		/// </summary>
		public EnhancedNetworkCollection EnhancedNetworks { get; } = new EnhancedNetworkCollection();

		/// <summary>
		/// The vehicle's modules reached through the known networks.
		/// </summary>
		public List<EcuId> Devices { get; } = new List<EcuId>();

		/// <summary>
		/// The groups of modules found on each protocol.
		/// </summary>
		public LocalIslandCollection LocalIslands { get; } = new LocalIslandCollection();

		/// <summary>
		/// Whether <see cref="RetrieveEnhancedNetworks"/> is at work.
		/// </summary>
		public bool IsRetrievingNetworks
		{
			get
			{
				return Volatile.Read(ref this.retrieving) != 0;
			}
		}

		/// <summary>
		/// Finds, in the background, the known networks reached on the connected protocol's bus and records their
		/// modules as that protocol's group (forgetting the groups found before when <paramref name="rescan"/> is
		/// true); then calls <paramref name="completed"/> on that thread.
		/// </summary>
		public void RetrieveEnhancedNetworks(Action completed, bool rescan)
		{
			Volatile.Write(ref this.retrieving, 1);
			Task.Run(() =>
			{
				try
				{
					CommunicationProtocol protocol = ScanTool.Instance.ConnectedProtocol;
					if (rescan)
						this.LocalIslands[protocol] = null;
					CommunicationInterface bus = protocol == CommunicationProtocol.SAEJ1850PWM ? CommunicationInterface.J1850PWM
						: protocol == CommunicationProtocol.SAEJ1850VPWOBDII ? CommunicationInterface.J1850VPW : CommunicationInterface.Unknown;
					if (bus != CommunicationInterface.Unknown && this.EnhancedNetworks.Any(n => n.Interface == bus))
					{
						LocalIsland island = new LocalIsland();
						island.Islands.Add(this.Devices);
						this.LocalIslands[protocol] = island;
					}
				}
				finally
				{
					Volatile.Write(ref this.retrieving, 0);
					completed();
				}
			});
		}
	}
}

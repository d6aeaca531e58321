using System.Threading;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// The scan tool's manufacturer ("enhanced") diagnostics: those of the connected vehicle, and the network
	/// chosen to talk to it.
	/// </summary>
	public sealed class EnhancedDiagnostics
	{
		private readonly EnhancedDiagnostic diagnostic = new EnhancedDiagnostic();
		private EnhancedNetwork enhancedNetwork;

		/// <summary>
		/// Whether the vehicle's networks are being looked for.
		/// </summary>
		public bool IsRetrievingNetworks
		{
			get
			{
				return this.diagnostic.IsRetrievingNetworks;
			}
		}

		/// <summary>
		/// The network definitions known for the vehicle.
		/// </summary>
		public EnhancedNetworkCollection EnhancedNetworks
		{
			get
			{
				return this.diagnostic.EnhancedNetworks;
			}
		}

		/// <summary>
		/// The network chosen to talk to the vehicle; null until one is chosen.
		/// </summary>
		public EnhancedNetwork EnhancedNetwork
		{
			get
			{
				return Volatile.Read(ref this.enhancedNetwork);
			}
		}

		/// <summary>
		/// The enhanced diagnostics of the connected vehicle.
		/// </summary>
		public EnhancedDiagnostic GetEnhancedDiagnostics()
		{
			return this.diagnostic;
		}

		/// <summary>
		/// Chooses the network to talk to the vehicle.
		/// </summary>
		public void SelectEnhancedNetwork(EnhancedNetwork network)
		{
			Volatile.Write(ref this.enhancedNetwork, network);
		}
	}
}

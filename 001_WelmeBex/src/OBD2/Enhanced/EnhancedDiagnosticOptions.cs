using System;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// How a search of the vehicle's manufacturer networks runs: who reports its progress, and what it found.
	/// </summary>
	public sealed class EnhancedDiagnosticOptions
	{
		/// <summary>
		/// Creates the options of a search: the network to start from and the modules to look for (null: any), and
		/// where its progress (percent, message) goes.
		/// </summary>
		public EnhancedDiagnosticOptions(EnhancedNetwork network, EcuId[] modules, Action<int, string> progress)
		{
			this.Network = network;
			this.Modules = modules;
			this.Progress = progress;
		}

		/// <summary>
		/// The network the search starts from; null for any.
		/// </summary>
		public EnhancedNetwork Network { get; }

		/// <summary>
		/// The modules to look for; null for any.
		/// </summary>
		public EcuId[] Modules { get; }

		/// <summary>
		/// Where the search reports its progress: percent done and a message.
		/// </summary>
		public Action<int, string> Progress { get; }

		/// <summary>
		/// The network the search found; null until one is found.
		/// </summary>
		public EnhancedNetwork Result { get; set; }
	}
}

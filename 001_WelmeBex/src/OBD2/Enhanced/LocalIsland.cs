using System.Collections.Generic;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// The groups ("islands") of modules that answer on one protocol.
	/// </summary>
	public sealed class LocalIsland
	{
		/// <summary>
		/// The groups of modules, each as the ECUs in it.
		/// </summary>
		public List<IList<EcuId>> Islands { get; } = new List<IList<EcuId>>();
	}
}

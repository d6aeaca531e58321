using System.Collections.Generic;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// The groups of modules found on each protocol.
	/// </summary>
	public sealed class LocalIslandCollection
	{
		private readonly Dictionary<CommunicationProtocol, LocalIsland> islands = new Dictionary<CommunicationProtocol, LocalIsland>();

		/// <summary>
		/// The groups found on the protocol; null when none was found there. Setting null forgets them.
		/// </summary>
		public LocalIsland this[CommunicationProtocol protocol]
		{
			get
			{
				lock (this.islands)
				{
					LocalIsland island;
					return this.islands.TryGetValue(protocol, out island) ? island : null;
				}
			}
			set
			{
				lock (this.islands)
				{
					if (value == null)
						this.islands.Remove(protocol);
					else
						this.islands[protocol] = value;
				}
			}
		}
	}
}

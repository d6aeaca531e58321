using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// Manufacturer network definitions.
	/// </summary>
	public sealed class EnhancedNetworkCollection : List<EnhancedNetwork>
	{
		/// <summary>
		/// The definition the identification stands for; null when it is not in the collection.
		/// </summary>
		public EnhancedNetwork Find(IIdentification identification)
		{
			return this.FirstOrDefault(n => ReferenceEquals(n, identification));
		}
	}
}

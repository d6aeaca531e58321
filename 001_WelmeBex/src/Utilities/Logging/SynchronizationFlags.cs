using System;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// Where a CSV data log stands in its synchronization with the cloud services: each cloud sync helper
	/// names the flags of its own pending and complete states.
	/// </summary>
	[Flags]
	public enum SynchronizationFlags
	{
		/// <summary>
		/// Not synchronized with any cloud service.
		/// </summary>
		None = 0
	}
}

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
		None = 0,

		/// <summary>
		/// Waiting to be copied to iCloud.
		/// </summary>
		iCloudPending = 1 << 0,

		/// <summary>
		/// Copied to iCloud.
		/// </summary>
		iCloudComplete = 1 << 1,

		/// <summary>
		/// Waiting to be copied to Dropbox.
		/// </summary>
		DropboxPending = 1 << 2,

		/// <summary>
		/// Copied to Dropbox.
		/// </summary>
		DropboxComplete = 1 << 3
	}
}

using WelmeBex.OBD2.Connection;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The app's connection to the vehicle as the vehicle management reaches it.
	/// </summary>
	internal static class ConnectionManager
	{
		#region Internal properties

		/// <summary>
		/// The scan tool that reads the vehicle's parameters.
		/// </summary>
		internal static ScanTool LowPriorityClient
		{
			get { return ScanTool.Instance; }
		}

		/// <summary>
		/// The connection to the adapter, which ends it.
		/// </summary>
		internal static ScanToolOperations DataLinkLayer
		{
			get { return ScanToolOperations.Instance; }
		}

		#endregion
	}
}

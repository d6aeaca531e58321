using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Questions about the scan tool's connection.
	/// </summary>
	public static class ConnectionMethods
	{
		/// <summary>
		/// Whether a connection is being made: the link is opening, the adapter is set up or the vehicle has answered
		/// and the connection is not yet up and running.
		/// </summary>
		public static bool IsConnecting
		{
			get
			{
				ConnectionStatus status = ScanTool.Instance.ConnectionDetails.ConnectionStatus;
				return status != ConnectionStatus.Disconnected && !status.IsReady();
			}
		}
	}
}

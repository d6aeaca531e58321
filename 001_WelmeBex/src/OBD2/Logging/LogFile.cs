using WelmeBex.Utilities;

namespace WelmeBex.OBD2.Logging
{
	/// <summary>
	/// Records the scan tool's activity in the app's log file.
	/// </summary>
	public static class LogFile
	{
		/// <summary>
		/// Records that the scan tool has started exchanging data with the vehicle.
		/// </summary>
		public static void LogActiveConnectionEvent()
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Scan tool active: exchanging data with the vehicle ({0}).", ScanTool.Instance.ConnectedProtocol.Describe());
		}
	}
}

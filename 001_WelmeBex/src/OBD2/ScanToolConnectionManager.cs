using WelmeBex.Utilities;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Gives the screens the app's OBD-II connection and tells whether it can be read through.
	/// </summary>
	public static class ScanToolConnectionManager
	{
		/// <summary>
		/// The connection a screen reads through.
		/// </summary>
		public static ScanToolConnectionResult GetLogicalScanToolConnection()
		{
			return new ScanToolConnectionResult(GetOBD2Connection());
		}

		/// <summary>
		/// Whether the scan tool's connection is up and running, so a screen's read can go ahead.
		/// </summary>
		public static bool EnsureScanToolConnectionIsActiveWhenReadDataCalled()
		{
			return ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning;
		}

		/// <summary>
		/// The app's OBD-II connection (<see cref="Global.Connection"/>).
		/// </summary>
		public static OBDIIECUConnection GetOBD2Connection()
		{
			return Global.Connection;
		}
	}
}

using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The Bluetooth assist: it connects the scan tool again to the device it was connected to last.
	/// </summary>
	internal sealed class BTERMManager
	{
		private static readonly BTERMManager instance = new BTERMManager();

		private BTERMManager()
		{
		}

		/// <summary>
		/// The app's Bluetooth assist.
		/// </summary>
		internal static BTERMManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Starts connecting (in the background) with the settings of the last connection, the adapter searching the
		/// protocol or not, unless a connection is up or being made.
		/// </summary>
		internal void AttemptReconnectLastDevice(bool doAutomaticSearch)
		{
			ScanTool scanTool = ScanTool.Instance;
			if (scanTool.ConnectionDetails.ConnectionStatus == ConnectionStatus.Disconnected)
				scanTool.BeginConnect(doAutomaticSearch, null, scanTool.CurrentConnectionSettings);
		}
	}
}

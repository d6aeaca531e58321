using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the scan tool's connections can use.
	/// </summary>
	internal sealed class CommonConnectionHandler
	{
		#region Private fields

		private static readonly CommonConnectionHandler instance = new CommonConnectionHandler();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's connection handler.
		/// </summary>
		internal static CommonConnectionHandler Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Whether the scan tool can connect that way: over Wi-Fi when the communication settings give the
		/// adapter's address; never over Bluetooth (the scan tool talks to Wi-Fi adapters only).
		/// </summary>
		internal bool IsConnectionMethodAvailable(ScanToolCommunicationsMethod method)
		{
			return method == ScanToolCommunicationsMethod.WiFi && ScanTool.Instance.CommunicationSettings.Port.IsSet;
		}

		#endregion
	}
}

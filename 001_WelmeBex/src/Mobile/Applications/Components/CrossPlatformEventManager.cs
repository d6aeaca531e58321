using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The app-wide sources of events: the scan tool whose connection events the screens subscribe to. This
	/// part holds the scan tool's members; the platform's (main thread, paths, Wi-Fi) belong in another part.
	/// </summary>
	internal static partial class CrossPlatformEventManager
	{
		/// <summary>
		/// The scan tool, for its connection events (ConnectionChanged, DisplayUserMessage, ...).
		/// </summary>
		internal static ScanTool ScanTool
		{
			get
			{
				return ScanTool.Instance;
			}
		}

		/// <summary>
		/// Whether the last connection attempt ended because the app canceled it.
		/// </summary>
		internal static bool WasCanceled
		{
			get
			{
				ConnectionStatusDetails details = ScanTool.Instance.ConnectionDetails;
				return details.ConnectionStatus == ConnectionStatus.Disconnected && details.FailureReason == ConnectionFailureReason.Canceled;
			}
		}
	}
}

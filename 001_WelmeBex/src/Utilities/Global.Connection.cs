using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The app's OBD-II connection and the work it keeps going in the background.
	/// </summary>
	public static partial class Global
	{
		#region Private fields

		private static readonly OBDIIECUConnection connection = new WifiOBDConnection();
		private static readonly BackgroundTaskManager backgroundTaskManager = new BackgroundTaskManager();

		#endregion

		#region Public properties

		/// <summary>
		/// The connection to the vehicle, through the scan tool's Wi-Fi adapter.
		/// </summary>
		public static OBDIIECUConnection Connection
		{
			get
			{
				return connection;
			}
		}

		/// <summary>
		/// Asks for time to finish work when the app goes to the background.
		/// </summary>
		public static BackgroundTaskManager BackgroundTaskManager
		{
			get
			{
				return backgroundTaskManager;
			}
		}

		#endregion
	}
}

using WelmeBex.Resources;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Named values shared across the app: preference keys, timings and the texts of the
	/// connection's progress dialogs.
	/// </summary>
	public static class Constants
	{
		#region Public constants

		/// <summary>
		/// Preference key: true when the app was connecting or connected as it went to the
		/// background, so that the connection is made again when it comes back.
		/// </summary>
		public const string PREFERENCE_SYNC_WAS_CONNECTING = "SyncWasConnecting";

		/// <summary>
		/// Key under which the CAN address of the vehicle's module is kept.
		/// </summary>
		public const string PREFERENCE_VEHICLE_CAN_ADDRESS = "VehicleCanAddress";

		/// <summary>
		/// Time, in milliseconds, that the connection dialog stays up after connecting before the
		/// connection's completion action runs.
		/// </summary>
		public const int ScanToolDialogDismissalTime = 2000;

		#endregion

		#region Public properties

		/// <summary>
		/// Message of the progress dialog shown while the vehicle's module networks are scanned.
		/// </summary>
		public static string SelectCarModuleNetworkMsg
		{
			get { return Localizer.Get(nameof(SelectCarModuleNetworkMsg)); }
		}

		/// <summary>
		/// Title of a progress dialog.
		/// </summary>
		public static string ProgressTitle
		{
			get { return Localizer.Get(nameof(ProgressTitle)); }
		}

		#endregion
	}
}

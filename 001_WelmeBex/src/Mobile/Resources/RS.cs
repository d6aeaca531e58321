using WelmeBex.Resources;

namespace WelmeBex.Mobile.Resources
{
	/// <summary>
	/// Texts of the app's own controls and dialogs, in the language of the user interface. Each
	/// text is looked up under its property's name, which starts with the control it belongs to.
	/// </summary>
	public static class RS
	{
		#region Public properties

		/// <summary>
		/// Title of the button that hides the keyboard.
		/// </summary>
		public static string KeyboardButton_Title
		{
			get { return Localizer.Get(nameof(KeyboardButton_Title)); }
		}

		/// <summary>
		/// Title of the warning dialog's button that declines.
		/// </summary>
		public static string WarningDialog_No
		{
			get { return Localizer.Get(nameof(WarningDialog_No)); }
		}

		/// <summary>
		/// Title of the warning dialog's button that accepts.
		/// </summary>
		public static string WarningDialog_Yes
		{
			get { return Localizer.Get(nameof(WarningDialog_Yes)); }
		}

		/// <summary>
		/// Caption of the warning dialog's choice not to show the warning again.
		/// </summary>
		public static string WarningDialog_DontShowAgain
		{
			get { return Localizer.Get(nameof(WarningDialog_DontShowAgain)); }
		}

		/// <summary>
		/// Title of the button that accepts a message.
		/// </summary>
		public static string Generic_OK
		{
			get { return Localizer.Get(nameof(Generic_OK)); }
		}

		/// <summary>
		/// Title of the button that cancels.
		/// </summary>
		public static string Generic_Cancel
		{
			get { return Localizer.Get(nameof(Generic_Cancel)); }
		}

		/// <summary>
		/// Title of the button that answers yes.
		/// </summary>
		public static string Generic_YesButtonTitle
		{
			get { return Localizer.Get(nameof(Generic_YesButtonTitle)); }
		}

		/// <summary>
		/// Title of the button that answers no.
		/// </summary>
		public static string Generic_NoButtonTitle
		{
			get { return Localizer.Get(nameof(Generic_NoButtonTitle)); }
		}

		/// <summary>
		/// Title of the progress display.
		/// </summary>
		public static string Generic_PleaseWait
		{
			get { return Localizer.Get(nameof(Generic_PleaseWait)); }
		}

		/// <summary>
		/// Progress message while the parked vehicle's position is looked up.
		/// </summary>
		public static string Generic_FindingParkingLocation
		{
			get { return Localizer.Get(nameof(Generic_FindingParkingLocation)); }
		}

		/// <summary>
		/// Progress message while a log file is read.
		/// </summary>
		public static string Generic_LoadingLogFile
		{
			get { return Localizer.Get(nameof(Generic_LoadingLogFile)); }
		}

		/// <summary>
		/// Progress message while the items of a log are listed.
		/// </summary>
		public static string Generic_FindingLoggableItems
		{
			get { return Localizer.Get(nameof(Generic_FindingLoggableItems)); }
		}

		/// <summary>
		/// Title of the screen that exports a plot file.
		/// </summary>
		public static string LogsViewController_ExportFileName_PlotFileExport
		{
			get { return Localizer.Get(nameof(LogsViewController_ExportFileName_PlotFileExport)); }
		}

		/// <summary>
		/// Title of the map screen.
		/// </summary>
		public static string MapView_Title
		{
			get { return Localizer.Get(nameof(MapView_Title)); }
		}

		/// <summary>
		/// Title of the parked vehicle's pin.
		/// </summary>
		public static string MapView_CarParkedAnnotationTitle
		{
			get { return Localizer.Get(nameof(MapView_CarParkedAnnotationTitle)); }
		}

		/// <summary>
		/// Subtitle of the parked vehicle's pin: {0} the vehicle, {1} the date of its last trip.
		/// </summary>
		public static string MapView_CarParkedAnnotationSubtitle
		{
			get { return Localizer.Get(nameof(MapView_CarParkedAnnotationSubtitle)); }
		}

		/// <summary>
		/// Title of the question whether to get directions to the vehicle.
		/// </summary>
		public static string MapView_DirectionsToVehicle_Title
		{
			get { return Localizer.Get(nameof(MapView_DirectionsToVehicle_Title)); }
		}

		/// <summary>
		/// The question whether to get directions to the vehicle: {0} miles away, {1} a note on the route.
		/// </summary>
		public static string MapView_DirectionsToVehicle_Prompt
		{
			get { return Localizer.Get(nameof(MapView_DirectionsToVehicle_Prompt)); }
		}

		/// <summary>
		/// Note on a route to the vehicle without notices.
		/// </summary>
		public static string MapsOverlayView_GA17aMessage
		{
			get { return Localizer.Get(nameof(MapsOverlayView_GA17aMessage)); }
		}

		/// <summary>
		/// Note on a route to the vehicle without notices (directions alert).
		/// </summary>
		public static string MapsOverlayView_GA17aMessage2
		{
			get { return Localizer.Get(nameof(MapsOverlayView_GA17aMessage2)); }
		}

		/// <summary>
		/// Title of the warning that no GPS coordinates are logged.
		/// </summary>
		public static string MapsOverlayView_Warning_NoLogGPSCoordinates_Title
		{
			get { return Localizer.Get(nameof(MapsOverlayView_Warning_NoLogGPSCoordinates_Title)); }
		}

		/// <summary>
		/// The warning that no GPS coordinates are logged.
		/// </summary>
		public static string MapsOverlayView_Warning_NoLogGPSCoordinates_Prompt
		{
			get { return Localizer.Get(nameof(MapsOverlayView_Warning_NoLogGPSCoordinates_Prompt)); }
		}

		/// <summary>
		/// Message when the vehicle has no logs to show on the map.
		/// </summary>
		public static string MapsOverlayView_NoLogsAvailable
		{
			get { return Localizer.Get(nameof(MapsOverlayView_NoLogsAvailable)); }
		}

		/// <summary>
		/// Header of the list of logs to show on the map.
		/// </summary>
		public static string MapsOverlayView_SelectedLogSection
		{
			get { return Localizer.Get(nameof(MapsOverlayView_SelectedLogSection)); }
		}

		/// <summary>
		/// Header of the list of log files to choose from.
		/// </summary>
		public static string MapsOverlayView_ChooseLogToDisplay
		{
			get { return Localizer.Get(nameof(MapsOverlayView_ChooseLogToDisplay)); }
		}

		/// <summary>
		/// Title of the list of logs to show on the map.
		/// </summary>
		public static string MapsOverlayView_ChooseLogToDisplay_Title
		{
			get { return Localizer.Get(nameof(MapsOverlayView_ChooseLogToDisplay_Title)); }
		}

		/// <summary>
		/// Title of the list of logged items to colour the map's path by.
		/// </summary>
		public static string MapsOverlayView_ChooseItemToDisplay_Title
		{
			get { return Localizer.Get(nameof(MapsOverlayView_ChooseItemToDisplay_Title)); }
		}

		/// <summary>
		/// Header of the logged items that belong to no list.
		/// </summary>
		public static string MapsOverlayView_ChooseItemToDisplay_RecordedVehiclePIDs_Section
		{
			get { return Localizer.Get(nameof(MapsOverlayView_ChooseItemToDisplay_RecordedVehiclePIDs_Section)); }
		}

		/// <summary>
		/// Units of temperature values.
		/// </summary>
		public static string TemperaturePIDUnit
		{
			get { return Localizer.Get(nameof(TemperaturePIDUnit)); }
		}

		/// <summary>
		/// Title of a button that connects to the adapter.
		/// </summary>
		public static string Generic_Connect
		{
			get { return Localizer.Get(nameof(Generic_Connect)); }
		}

		/// <summary>
		/// Title of a button that tries to connect again.
		/// </summary>
		public static string Generic_Retry
		{
			get { return Localizer.Get(nameof(Generic_Retry)); }
		}

		/// <summary>
		/// Title of a button that declines a connection prompt.
		/// </summary>
		public static string WarningDialog_Cancel
		{
			get { return Localizer.Get(nameof(WarningDialog_Cancel)); }
		}

		/// <summary>
		/// Title of the prompt to connect to the vehicle near ({0}).
		/// </summary>
		public static string NotificationHelper_ShowConnectionPopup
		{
			get { return Localizer.Get(nameof(NotificationHelper_ShowConnectionPopup)); }
		}

		/// <summary>
		/// Message that the app connects to the vehicle near ({0}) when it is opened.
		/// </summary>
		public static string NotificationHelper_ShowBTClassicApp
		{
			get { return Localizer.Get(nameof(NotificationHelper_ShowBTClassicApp)); }
		}

		/// <summary>
		/// Title of the notification that a vehicle ({0}) is near.
		/// </summary>
		public static string NotificationHelper_ShowConnectionText
		{
			get { return Localizer.Get(nameof(NotificationHelper_ShowConnectionText)); }
		}

		/// <summary>
		/// Title of the notification that the connection to the adapter ended.
		/// </summary>
		public static string NotificationHelper_LostConnectionTitle
		{
			get { return Localizer.Get(nameof(NotificationHelper_LostConnectionTitle)); }
		}

		/// <summary>
		/// Text of the notification that the connection ended, over Bluetooth.
		/// </summary>
		public static string NotificationHelper_LostConnectionText_Nearby
		{
			get { return Localizer.Get(nameof(NotificationHelper_LostConnectionText_Nearby)); }
		}

		/// <summary>
		/// Text of the notification that the connection ended, with the paired vehicles ({0}).
		/// </summary>
		public static string NotificationHelper_LostConnectionText
		{
			get { return Localizer.Get(nameof(NotificationHelper_LostConnectionText)); }
		}

		/// <summary>
		/// Title of the notification that a connection failed.
		/// </summary>
		public static string ConnectViewController_ConnectionError_Title
		{
			get { return Localizer.Get(nameof(ConnectViewController_ConnectionError_Title)); }
		}

		/// <summary>
		/// Text of the notification of a connection that failed without a message.
		/// </summary>
		public static string ConnectViewController_ConnectionError_UnknownError
		{
			get { return Localizer.Get(nameof(ConnectViewController_ConnectionError_UnknownError)); }
		}

		#endregion
	}
}

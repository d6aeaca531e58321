namespace WelmeBex.Resources.General
{
	/// <summary>
	/// Keys of the app's general texts. They are constants so that attributes can name them (see
	/// <see cref="GeneralResourcefulDescriptionAttribute"/>); each key is its member's name.
	/// </summary>
	public static class StringsKeys
	{
		#region Public constants

		/// <summary>
		/// Name of the manual connection mode.
		/// </summary>
		public const string EnumConnectionMode_Manual = nameof(EnumConnectionMode_Manual);

		/// <summary>
		/// Name of the automatic connection mode (and of the automatic language choice).
		/// </summary>
		public const string EnumConnectionMode_Automatic = nameof(EnumConnectionMode_Automatic);

		/// <summary>
		/// Name of the gauge smoothing level None.
		/// </summary>
		public const string EnumDashboardGaugeSmoothing_None = nameof(EnumDashboardGaugeSmoothing_None);

		/// <summary>
		/// Name of the gauge smoothing level Low.
		/// </summary>
		public const string EnumDashboardGaugeSmoothing_Low = nameof(EnumDashboardGaugeSmoothing_Low);

		/// <summary>
		/// Name of the gauge smoothing level Medium.
		/// </summary>
		public const string EnumDashboardGaugeSmoothing_Medium = nameof(EnumDashboardGaugeSmoothing_Medium);

		/// <summary>
		/// Name of the gauge smoothing level High.
		/// </summary>
		public const string EnumDashboardGaugeSmoothing_High = nameof(EnumDashboardGaugeSmoothing_High);

		/// <summary>
		/// Title of a button that answers no.
		/// </summary>
		public const string General_NO = nameof(General_NO);

		/// <summary>
		/// Title of a button that answers yes.
		/// </summary>
		public const string General_YES = nameof(General_YES);

		/// <summary>
		/// Title of a button that closes a message.
		/// </summary>
		public const string General_OK = nameof(General_OK);

		/// <summary>
		/// Name of the preferences in a settings export.
		/// </summary>
		public const string SettingsPreferences = nameof(SettingsPreferences);

		/// <summary>
		/// Name of the graph settings in a settings export.
		/// </summary>
		public const string Graphing = nameof(Graphing);

		/// <summary>
		/// Name of the logging settings in a settings export.
		/// </summary>
		public const string SettingsLogging = nameof(SettingsLogging);

		/// <summary>
		/// Name of the user-defined PIDs in a settings export.
		/// </summary>
		public const string SettingsUserDefinedPidsTitle = nameof(SettingsUserDefinedPidsTitle);

		/// <summary>
		/// Name of the saved vehicles in a settings export.
		/// </summary>
		public const string SettingsVehicleDatabaseTitle = nameof(SettingsVehicleDatabaseTitle);

		/// <summary>
		/// Name of the trip statistics in a settings export.
		/// </summary>
		public const string TripStatistics = nameof(TripStatistics);

		/// <summary>
		/// Name of the dashboards in a settings export.
		/// </summary>
		public const string SettingsDashboardsTitle = nameof(SettingsDashboardsTitle);

		/// <summary>
		/// Name of all the settings of a settings export together.
		/// </summary>
		public const string General_Everything = nameof(General_Everything);

		#endregion
	}
}

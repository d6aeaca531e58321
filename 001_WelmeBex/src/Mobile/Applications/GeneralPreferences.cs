using WelmeBex.OBD2;
using System;
using System.Diagnostics.CodeAnalysis;

namespace WelmeBex.Mobile.Applications {
	/// <summary>
	///   Provides general application preferences.
	/// </summary>
	internal class GeneralPreferences : PreferencesBase {
		/// <summary>
		///   Preferences key for the emissions readiness standard
		/// </summary>
		internal static readonly string EmissionsReadinessStandardKey;

		/// <summary>
		///   Preferences key for whether debug is enabled
		/// </summary>
		internal static readonly string DebugEnabledKey;

		/// <summary>
		///   Preferences key for whether the show tips check mark has been enabled
		/// </summary>
		internal static readonly string ShowTipsEnabledKey;

		/// <summary>
		///   Preferences key for whether the device's screen be kept on (and not allowed to dim)
		/// </summary>
		internal static readonly string KeepScreenOnKey;

		/// <summary>
		///   Preferences key for the version of the license agreement that the user has accepted
		/// </summary>
		private static readonly string LicenseAgreementVersionAcceptedKey;

		/// <summary>
		///   Preferences key for the last visible dashboard page
		/// </summary>
		private static readonly string LastVisibleDashboardPageKey;

		/// <summary>
		///   Preferences key for the number of successful connections made
		/// </summary>
		private static readonly string NumberOfSuccessfulConnectionsKey;

		/// <summary>
		///   Preferences key for whether user allows us to send anonymous usage statistics
		/// </summary>
		private static readonly string SendAnonymousUsageStatisticsKey;

		/// <summary>
		///   Preferences key for whether the send anonymous usage dialog is shown
		/// </summary>
		private static readonly string SendAnonymousUsageDialogShownKey;

		/// <summary>
		///   Preferences key for whether to show the warning alert on the Board Tests page
		/// </summary>
		private static readonly string ShowWarningOnBoardTestsPageKey;

		/// <summary>
		///   Preferences key for whether to show the warning alert on the Diagnostic Report page
		/// </summary>
		private static readonly string ShowWarningOnDiagnosticReportPageKey;

		/// <summary>
		///   Preferences key for whether to show the warning alert on the Mode 09 page
		/// </summary>
		private static readonly string ShowWarningOnMode09PageKey;

		/// <summary>
		///   Preferences key for whether to show the warning alert on the Trouble Codes page
		/// </summary>
		private static readonly string ShowWarningOnTroubleCodesPageKey;

		/// <summary>
		///   Preferences key for whether to show the warning alert on the User-defined PIDs page
		/// </summary>
		private static readonly string ShowWarningOnUserPidsPageKey;

		/// <summary>
		///   Preferences key for the language
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Done for clarity")]
		internal static readonly string LanguageKey;

		/// <summary>
		///   Preferences key whether to start on the dashboard page
		/// </summary>
		internal static readonly string StartOnDashboardPageKey;

		/// <summary>
		///   Preferences key whether to hide the Status Bar
		/// </summary>
		internal static readonly string HideStatusBarKey;

		/// <summary>
		///   Preferences key for whether to show communication errors dialogs
		/// </summary>
		internal static readonly string DoNotShowCommunicationErrorsDialogKey;

		/// <summary>
		///   Preferences key for whether to disable J1850 safe mode on Wi-Fi interfaces
		/// </summary>
		internal static readonly string DisableJ1850SafeModeKey;
		
		/// <summary>
		///   Preferences key for smoothing factor for the Dashboard gauges
		/// </summary>
		internal static readonly string DashboardGaugeSmoothingKey;
		
		/// <summary>
		/// Preferences key for starting delta speed
		/// </summary>
		private static readonly string DeltaSpeedTimerStartSpeedKey;

		/// <summary>
		/// Preferences key for finishing delta speed
		/// </summary>
		private static readonly string DeltaSpeedTimerFinishSpeedKey;
		
		/// <summary>
		/// Preferences key for automatically storing diagnostic reports
		/// </summary>
		private static readonly string AutoStoreDiagnosticReportsKey;
		
		/// <summary>
		/// Preferences key for using simple dashboard management (drag and drop)
		/// </summary>
		private static readonly string UseSimpleDashboardManagementKey;
		
		/// <summary>
		/// Preferences key for last version alerted
		/// </summary>
		private static readonly string LastVersionAlertedKey;
		
		/// <summary>
		/// Preferences key for location permission count
		/// </summary>
		private static readonly string LocationPermissionCountKey;
		
		/// <summary>
		/// Preferences key for hiding master view in landscape mode
		/// </summary>
		private static readonly string HideMasterViewInLandscapeModeKey;
		
		/// <summary>
		/// Preferences key for last app version rated
		/// </summary>
		private static readonly string LastVersionRatedKey;
		
		/// <summary>
		/// Preferences key for last date prompted for rating
		/// </summary>
		internal static readonly string LastDatePromptedForRatingKey;

		/// <summary>
		/// Prefenrces key for whether user likes the app
		/// </summary>
		private static readonly string UserLikesThisAppKey;

		/// <summary>
		/// Preferences key for flag indicating the purchased receipt could not be refreshed
		/// </summary>
		private static readonly string WasAppReceiptUnsuccessfullyRefreshedKey;
		
		/// <summary>
		/// Preferences key for synchronizing CSV files to iCloud
		/// </summary>
		private static readonly string SyncCsvLogsTiCloudKey;

		/// <summary>
		/// Preferences key for whether the vehicle's manufacturer support is looked for as it connects
		/// </summary>
		private const string AutoDetectKey = "General.AutoDetect";

		internal ReadinessStandard EmissionsReadinessStandard {
			set { StoreValue(EmissionsReadinessStandardKey, value.ToString(), i => EmissionsReadinessStandard = (ReadinessStandard)Enum.Parse(typeof(ReadinessStandard), i)); }
		}

		internal bool DebugEnabled {
			get { return ConfigurationManager.Storage.GetValueOrDefault(DebugEnabledKey, false); }
			// The change event fires only when StoreValue returns true. Listeners are not notified
			// when StoreValue returns false.
			set { if (StoreValue(DebugEnabledKey, value.ToString(), i => DebugEnabled = bool.Parse(i))) OnDebugEnabledChanged(new BoolChangedEventArgs(value)); }
		}

		internal bool ShowTipsEnabled {
			set { StoreValue(ShowTipsEnabledKey, value.ToString(), i => ShowTipsEnabled = bool.Parse(i)); }
		}

		internal bool KeepScreenOn {
			set { StoreValue(KeepScreenOnKey, value.ToString(), i => KeepScreenOn = bool.Parse(i)); }
		}

		internal int LicenseAgreementVersionAccepted {
			set { StoreValue(LicenseAgreementVersionAcceptedKey, value.ToString(), i => LicenseAgreementVersionAccepted = int.Parse(i)); }
		}

		internal string LastVisibleDashboardPage {
			// Stored as given, with no conversion. The same applies to LastVersionAlerted.
			set { StoreValue(LastVisibleDashboardPageKey, value, i => LastVisibleDashboardPage = i); }
		}

		internal int NumberOfSuccessfulConnections {
			// Stored as decimal text. int.Parse throws on text that is not an integer or is
			// outside the Int32 range.
			set { StoreValue(NumberOfSuccessfulConnectionsKey, value.ToString(), i => NumberOfSuccessfulConnections = int.Parse(i)); }
		}

		internal bool ShowWarningOnBoardTestsPage {
			set { StoreValue(ShowWarningOnBoardTestsPageKey, value.ToString(), i => ShowWarningOnBoardTestsPage = bool.Parse(i)); }
		}

		internal bool ShowWarningOnDiagnosticReportPage {
			set { StoreValue(ShowWarningOnDiagnosticReportPageKey, value.ToString(), i => ShowWarningOnDiagnosticReportPage = bool.Parse(i)); }
		}

		internal bool ShowWarningOnMode09Page {
			set { StoreValue(ShowWarningOnMode09PageKey, value.ToString(), i => ShowWarningOnMode09Page = bool.Parse(i)); }
		}

		internal bool ShowWarningOnTroubleCodesPage {
			set { StoreValue(ShowWarningOnTroubleCodesPageKey, value.ToString(), i => ShowWarningOnTroubleCodesPage = bool.Parse(i)); }
		}

		internal bool ShowWarningOnUserPidsPage {
			set { StoreValue(ShowWarningOnUserPidsPageKey, value.ToString(), i => ShowWarningOnUserPidsPage = bool.Parse(i)); }
		}

		internal bool SendAnonymousUsageStatistics {
			// Convert.ToBoolean accepts "True" or "False" in any case, and turns a null string
			// into false.
			set { StoreValue(SendAnonymousUsageStatisticsKey, value.ToString(), i => SendAnonymousUsageStatistics = Convert.ToBoolean(i)); }
		}

		internal bool SendAnonymousUsageDialogShown {
			set { StoreValue(SendAnonymousUsageDialogShownKey, value.ToString(), i => SendAnonymousUsageDialogShown = bool.Parse(i)); }
		}

		internal bool DoNotShowCommunicationErrorsDialog {
			set { StoreValue(DoNotShowCommunicationErrorsDialogKey, value.ToString(), i => DoNotShowCommunicationErrorsDialog = bool.Parse(i)); }
		}

		internal bool AutoStoreDiagnosticReports	{
			set { StoreValue(AutoStoreDiagnosticReportsKey, value.ToString(), i => AutoStoreDiagnosticReports = bool.Parse(i)); }
		}

		internal Language Language {
			get { return EnumUtilities.ParseEnum(ConfigurationManager.Storage.GetValueOrDefault<string>(LanguageKey, null), Language.English); }
			set {
				// The current language is captured before storing. This lets the callback detect a
				// real change and raise UiPropertyChanged only when the language differs, not on
				// every write of the same value.
				var originalLanguage = Language;
				StoreValue(LanguageKey, value.ToString(), l => {
					Language = EnumUtilities.ParseEnum(l, Language.English);
					if (originalLanguage != Language)
						UiPropertyChanged(LanguageKey);
				});
			}
		}

		internal bool StartOnDashboardPage {
			set { StoreValue(StartOnDashboardPageKey, value.ToString(), i => StartOnDashboardPage = bool.Parse(i)); }
		}

		internal bool HideStatusBar {
			set {
				StoreValue(HideStatusBarKey, value.ToString(), s => {
					HideStatusBar = bool.Parse(s);
				});
			}
		}

		internal bool DisableJ1850SafeMode {
			set { StoreValue(DisableJ1850SafeModeKey, value.ToString(), i => DisableJ1850SafeMode = bool.Parse(i)); }
		}

		public int DeltaSpeedStartSpeed {
			set {
				StoreValue(DeltaSpeedTimerStartSpeedKey, value.ToString(), s=>DeltaSpeedStartSpeed = int.Parse(s));
			}
		}

		public int DeltaSpeedFinishSpeed {
			set {
				StoreValue(DeltaSpeedTimerFinishSpeedKey, value.ToString(), s=>DeltaSpeedFinishSpeed = int.Parse(s));
			}
		}

		public DashboardGaugeSmoothing DashboardGaugeSmoothing {
			set { StoreValue(DashboardGaugeSmoothingKey, value.ToString(), i => DashboardGaugeSmoothing = (DashboardGaugeSmoothing)Enum.Parse(typeof(DashboardGaugeSmoothing), i)); }
		}
		
		public bool UseSimpleDashboardManagement {
			set { StoreValue(UseSimpleDashboardManagementKey, value.ToString(), i => UseSimpleDashboardManagement = bool.Parse(i)); }
		}
		
		public string LastVersionAlerted {
			set { StoreValue(LastVersionAlertedKey, value, i => LastVersionAlerted = i); }
		}
		
		public int LocationPermissionCount {
			set { StoreValue(LocationPermissionCountKey, value.ToString(), i => LocationPermissionCount = int.Parse(i)); }
		}

		internal event EventHandler<BoolChangedEventArgs> DebugEnabledChanged;

		/// <summary>
		///   Hook for derived classes to process events raised when debug enabled changes
		/// </summary>
		internal void OnDebugEnabledChanged(BoolChangedEventArgs e) {
			// The handler is checked for null so that raising the event with no subscribers does
			// not throw.
			if (DebugEnabledChanged != null)
				DebugEnabledChanged(this, e);
		}

		public bool HideMasterViewInLandscapeMode {
			get { return ConfigurationManager.Storage.GetValueOrDefault(HideMasterViewInLandscapeModeKey, false); }
			set {
				StoreValue(HideMasterViewInLandscapeModeKey, value.ToString(), i=>HideMasterViewInLandscapeMode = bool.Parse(i));
			}
		}
		
		public Version LastVersionRated {
			// Version.ToString produces text like "2.3.1", which new Version parses back. A null
			// value throws before anything is stored.
			set { StoreValue(LastVersionRatedKey, value.ToString(), s=>LastVersionRated = new Version(s)); }
		}

		internal DateTime LastDatePromptedForRating {
			set {
				// DateTime.ToString and DateTime.Parse both use the current culture. A stored date
				// reads back correctly only under the same culture settings, and otherwise Parse
				// can throw or swap day and month.
				StoreValue(LastDatePromptedForRatingKey, value.ToString(), s=>LastDatePromptedForRating = DateTime.Parse(s));
			}
		}

		internal bool SyncCsvLogsToiCloud {
			get { return ConfigurationManager.Storage.GetValueOrDefault(SyncCsvLogsTiCloudKey, false); }
			set { StoreValue(SyncCsvLogsTiCloudKey, value.ToString(), s=>SyncCsvLogsToiCloud = bool.Parse(s)); }
		}

		public TriStateBoolean UserLikesThisApp {
			// TriStateBoolean is stored by member name, which allows a third state beyond true and
			// false.
			set { StoreValue(UserLikesThisAppKey, value.ToString(), s => UserLikesThisApp = (TriStateBoolean) Enum.Parse(typeof(TriStateBoolean), s)); }
		}

		public bool WasAppReceiptUnsuccessfullyRefreshed {
			set { StoreValue(WasAppReceiptUnsuccessfullyRefreshedKey, value.ToString(), s=>WasAppReceiptUnsuccessfullyRefreshed = bool.Parse(s)); }
		}

		public event EventHandler HideMasterViewInLandscapeModeChanged;

		/// <summary>
		///   Whether the vehicle's manufacturer support is looked for as it connects; Never until another choice is stored
		/// </summary>
		internal AutoDetectPreferences AutoDetect {
			get { return EnumUtilities.ParseEnum(ConfigurationManager.Storage.GetValueOrDefault<string>(AutoDetectKey, null), AutoDetectPreferences.Never); }
			set { StoreValue(AutoDetectKey, value.ToString(), i => AutoDetect = EnumUtilities.ParseEnum(i, AutoDetectPreferences.Never)); }
		}

		/// <summary>
		///   Raised with the key of a preference that changes what the screens show (the language)
		/// </summary>
		internal event Action<string> UiPreferenceChanged;

		private void UiPropertyChanged(string key) {
			if (UiPreferenceChanged != null)
				UiPreferenceChanged(key);
		}
	}
}

using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's preferences that its helpers read without an instance: the debug log switch (a general
	/// preference) and the settings the debug log records.
	/// </summary>
	internal partial class Preferences
	{
		#region Internal properties

		/// <summary>
		/// Whether the debug log is on: the general preference of that name.
		/// </summary>
		internal static DebugEnabledPreference DebugEnabled { get; } = new DebugEnabledPreference();

		/// <summary>
		/// The OBD-II protocol chosen in the communications preferences.
		/// </summary>
		internal static StoredPreference<string> Protocol { get; } = new StoredPreference<string>(CommunicationsPreferences.OBD2ProtocolKey, null);

		/// <summary>
		/// Whether the connection retries the requests that get no answer.
		/// </summary>
		internal static StoredPreference<bool> RobustComm { get; } = new StoredPreference<bool>("RobustComm", false);

		/// <summary>
		/// Whether a note follows the export of data.
		/// </summary>
		internal static StoredPreference<bool> ShowExportMessage { get; } = new StoredPreference<bool>("ShowExportMessage", true);

		/// <summary>
		/// How dark the graphs' background is.
		/// </summary>
		internal static StoredPreference<int> OBDGraphBackgroundDarkness { get; } = new StoredPreference<int>("OBDGraphBackgroundDarkness", 0);

		/// <summary>
		/// Whether the menu of distances is hidden.
		/// </summary>
		internal static StoredPreference<bool> HideMilesMenu { get; } = new StoredPreference<bool>("HideMilesMenu", false);

		/// <summary>
		/// Whether the app shows its demonstration data.
		/// </summary>
		internal static StoredPreference<bool> DemoMode { get; } = new StoredPreference<bool>("DemoMode", false);

		/// <summary>
		/// Whether the screens for experienced users are shown.
		/// </summary>
		internal static StoredPreference<bool> ShowAdvancedScreens { get; } = new StoredPreference<bool>("ShowAdvancedScreens", false);

		/// <summary>
		/// Whether the warning of a low battery voltage is hidden.
		/// </summary>
		internal static StoredPreference<bool> HideVoltageWarning { get; } = new StoredPreference<bool>("HideVoltageWarning", false);

		/// <summary>
		/// How many samples the averages are taken over, as the user typed it.
		/// </summary>
		internal static StoredPreference<string> NumberSampleAveragesString { get; } = new StoredPreference<string>("NumberSampleAveragesString", string.Empty);

		/// <summary>
		/// The features the user's licence holds, as recorded.
		/// </summary>
		internal static StoredPreference<string> LicenseFeatureInformation { get; } = new StoredPreference<string>("LicenseFeatureInformation", string.Empty);

		#endregion

		#region DebugEnabledPreference class

		/// <summary>
		/// The debug log switch of the general preferences, read and followed without an instance.
		/// </summary>
		internal sealed class DebugEnabledPreference
		{
			/// <summary>
			/// Whether the debug log is on.
			/// </summary>
			internal bool Value
			{
				get { return Current.General.DebugEnabled; }
			}

			/// <summary>
			/// Raised when the switch changes.
			/// </summary>
			internal event EventHandler<BoolChangedEventArgs> ValueChanged
			{
				add { Current.General.DebugEnabledChanged += value; }
				remove { Current.General.DebugEnabledChanged -= value; }
			}
		}

		#endregion
	}
}

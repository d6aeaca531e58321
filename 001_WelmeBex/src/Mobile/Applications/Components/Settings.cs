namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Reads and writes CommunicationSettings.csv under the app data Settings folder, with a
	/// version line followed by the CSV body.
	/// </summary>
	class Settings
	{
		#region Private constants

		/// <summary>
		/// Never assigned, so the version line written is always 0.
		/// </summary>
		private static readonly int CommunicationSettingsFileVersion;

		#endregion

		#region Private properties

		private string settingsDirectory;
		/// <summary>
		/// Separate locks mean a load can run at the same time as a save and read a partly written
		/// file.
		/// </summary>
		private object saveLock;
		private object loadLock;
		private WelmeBex.OBD2.CommunicationSettings communicationSettings;

		private static readonly Settings instance = new Settings(WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath) { CommunicationSettings = WelmeBex.OBD2.ScanTool.Instance.CommunicationSettings };
		private static readonly AdapterPreferences blueDriver = new AdapterPreferences(WelmeBex.Utilities.PreferenceStore.Shared);

		#endregion

		#region Static properties

		/// <summary>
		/// The app's settings: they save and load the scan tool's communication settings.
		/// </summary>
		internal static Settings Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The adapter and connection choices kept in the app's preferences.
		/// </summary>
		internal static AdapterPreferences BlueDriver
		{
			get
			{
				return blueDriver;
			}
		}

		/// <summary>
		/// The settings of the app's session.
		/// </summary>
		internal static AppSettingsManager AppSettings
		{
			get
			{
				return AppSettingsManager.Current;
			}
		}

		/// <summary>
		/// Whether connections go through the Bluetooth assist (which reconnects the last device): when the scan
		/// tool can connect over Bluetooth.
		/// </summary>
		internal static bool BluetoothAssist
		{
			get
			{
				return !Instance.AssumeWifiConnection;
			}
		}

		/// <summary>
		/// How fuel economy is worked out (the app preference "MPGType"; Standard by default).
		/// </summary>
		internal static MPGEquationType MPGType
		{
			get
			{
				return WelmeBex.Utilities.PreferenceStore.Shared.GetValueOrDefault("MPGType", MPGEquationType.Standard);
			}
		}

		#endregion

		#region Internal properties

		internal WelmeBex.OBD2.CommunicationSettings CommunicationSettings
		{
			get
			{
				return communicationSettings;
			}
			set
			{
				communicationSettings = value;
			}
		}

		/// <summary>
		/// The app's scan tool, for its connection events.
		/// </summary>
		internal WelmeBex.OBD2.ScanTool ScanTool
		{
			get
			{
				return WelmeBex.OBD2.ScanTool.Instance;
			}
		}

		/// <summary>
		/// Whether the app connects by itself as it starts (the adapter preference of connecting automatically).
		/// </summary>
		internal bool RestoreConnectionOnStart
		{
			get
			{
				return BlueDriver.AutoConnectEnabled;
			}
		}

		/// <summary>
		/// Whether a connection goes over Wi-Fi without asking: when Bluetooth is not available to the scan tool.
		/// </summary>
		internal bool AssumeWifiConnection
		{
			get
			{
				return !CommonConnectionHandler.Instance.IsConnectionMethodAvailable(ScanToolCommunicationsMethod.Bluetooth);
			}
		}

		/// <summary>
		/// The settings of the vehicle the app works with (its ECU choice).
		/// </summary>
		internal VehicleManagement Vehicle
		{
			get
			{
				return VehicleManagement.Instance;
			}
		}

		/// <summary>
		/// The app's general preferences.
		/// </summary>
		internal GeneralPreferences General
		{
			get
			{
				return Preferences.Current.General;
			}
		}

		internal string CommunicationSettingsFilePath
		{
			get
			{
				return CrossPlatformEventManager.PathManager.GetFilePath(WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath, settingsDirectory, "CommunicationSettings.csv");
			}
		}

		#endregion

		#region Initialization

		internal Settings(string applicationDataDirectory)
		{
			settingsDirectory = System.IO.Path.Combine(applicationDataDirectory, "Settings");
			saveLock = new object();
			loadLock = new object();
		}

		#endregion

		#region Internal methods

		internal void SaveCommunicationSettings()
		{
			// The CommunicationSettings file name is fixed.
			// If settings need to be saved to multiple files in the future, a prefix can be added.
			string filePath = CommunicationSettingsFilePath;

			lock (saveLock)
			{
				// StreamWriter replaces any existing file; the Settings folder is made first.
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
				using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath))
				{
					// Non-nullable properties and all others treated as required
					// Write the file version
					writer.WriteLine(CommunicationSettingsFileVersion);

					// Write CommunicationSetting in CSV format v1
					communicationSettings.WriteToStream(writer, true);
				}
			}
		}

		/// <summary>
		/// Loads the saved settings, when there are any, and hands the communication settings to the scan tool.
		/// </summary>
		internal void Load()
		{
			if (System.IO.File.Exists(CommunicationSettingsFilePath))
			{
				LoadCommunicationSettings();
				ScanTool.CommunicationSettings = communicationSettings;
			}
		}

		internal void LoadCommunicationSettings()
		{
			// The CommunicationSettings file name is fixed.
			// If settings need to be saved to multiple files in the future, a prefix can be added.
			string filePath = CommunicationSettingsFilePath;

			lock (loadLock)
			{
				using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath, System.Text.Encoding.UTF8, true))
				{
					// There is no reason to check for the file version here, since there is only one version currently in existence
					// Normally, you would check the version here and call the appropriate "ReadFrom" method.
					int version = System.Convert.ToInt32(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);

					communicationSettings = WelmeBex.OBD2.CommunicationSettings.ReadFromCsvV1(reader, true);
				}
			}
		}

		#endregion
	}
}

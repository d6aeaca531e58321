namespace WelmeBex.Utilities.CalculationsEngine
{
	/// <summary>
	/// The app's settings by group and name, kept in the preferences file (as "group.name").
	/// </summary>
	public class ApplicationSettings
	{
		private readonly PreferenceStore store;

		/// <summary>
		/// The settings kept in the store.
		/// </summary>
		public ApplicationSettings(PreferenceStore store)
		{
			this.store = store;
		}

		/// <summary>
		/// The setting's flag; the default when it is not set.
		/// </summary>
		public bool GetBooleanSettingsValue(string group, string name, bool defaultValue)
		{
			return this.store.GetValueOrDefault(group + "." + name, defaultValue);
		}

		/// <summary>
		/// The groups of the vehicle connection's settings.
		/// </summary>
		public static class OBDConnection
		{
			public const string VehicleConnectionSettings = nameof(VehicleConnectionSettings);
		}

		/// <summary>
		/// The names of the communication settings.
		/// </summary>
		public static class CommunicationSettings
		{
			/// <summary>
			/// Whether the app works without connection settings (the adapter's purchases are then made without
			/// connecting to it).
			/// </summary>
			public const string NoConnectionSettings = nameof(NoConnectionSettings);
		}
	}
}

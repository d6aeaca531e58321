using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's preferences as the preference screens use them: the one set of preferences, its unit system,
	/// and saving.
	/// </summary>
	internal partial class Preferences
	{
		#region Private constants

		private const string UnitSystemKey = "UnitSystem";

		#endregion

		#region Private fields

		private static readonly Preferences current = new Preferences();

		#endregion

		#region Internal members

		/// <summary>
		/// The app's preferences.
		/// </summary>
		internal static Preferences Current
		{
			get
			{
				return current;
			}
		}

		/// <summary>
		/// The units values are shown in; Standard until one is chosen.
		/// </summary>
		internal UnitSystem UnitSystem
		{
			get
			{
				return SharedInstance.GetValueOrDefault(UnitSystemKey, UnitSystem.Standard);
			}
			set
			{
				bool changed = value != this.UnitSystem;
				SharedInstance.Set(UnitSystemKey, UnitSystem.Standard, value);
				if (changed)
					PreferencesHelper.OnUnitSystemChanged(new UnitSystemChangedEventArgs(value));
			}
		}

		/// <summary>
		/// Writes out what the preference screens changed: the values of the preference store are written as
		/// they change, so this writes the scan tool's communication settings (CommunicationSettings.csv).
		/// </summary>
		internal static void Save()
		{
			Components.Settings.Instance.SaveCommunicationSettings();
		}

		#endregion
	}
}

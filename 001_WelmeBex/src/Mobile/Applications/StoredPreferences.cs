using System;
using System.Linq;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the app keeps besides the preferences: when the user was last asked to rate the app, the saved
	/// vehicles as the debug log records them, and the stored calculations.
	/// </summary>
	internal static class StoredPreferences
	{
		#region Internal properties

		/// <summary>
		/// When the user was last asked to rate the app: the general preference of that date.
		/// </summary>
		internal static StoredPreference<DateTime> LastRatingPrompt { get; } = new StoredPreference<DateTime>(GeneralPreferences.LastDatePromptedForRatingKey, DateTime.MinValue);

		/// <summary>
		/// The names of the saved vehicles.
		/// </summary>
		internal static SavedVehicles VehicleNames { get; } = new SavedVehicles(v => new VehicleWithEnhancedSupportFlag(v).Label);

		/// <summary>
		/// What the app keeps of each saved vehicle.
		/// </summary>
		internal static SavedVehicles VehicleInformation { get; } = new SavedVehicles(v => string.Format("Id {0}, VIN {1}, enhanced support {2}", v.Id, v.VIN, v.EnhancedSupport));

		/// <summary>
		/// The calculations the user stored.
		/// </summary>
		internal static StoredPreference<string> StoredCalculatations { get; } = new StoredPreference<string>("StoredCalculations", string.Empty);

		#endregion

		#region SavedVehicles class

		/// <summary>
		/// A line about each saved vehicle (see <see cref="Properties.Settings.PrimaryVehicles"/>).
		/// </summary>
		internal sealed class SavedVehicles
		{
			private readonly Func<Vehicle, string> describe;

			internal SavedVehicles(Func<Vehicle, string> describe)
			{
				this.describe = describe;
			}

			/// <summary>
			/// The lines, in the order the vehicles were saved.
			/// </summary>
			internal string[] Value
			{
				get { return WelmeBex.Properties.Settings.Default.PrimaryVehicles.Select(this.describe).ToArray(); }
			}
		}

		#endregion
	}
}

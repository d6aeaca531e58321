using System;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The preferences as the performance screens follow them: the unit system values are shown in, and its changes.
	/// </summary>
	internal static class PreferencesHelper
	{
		/// <summary>
		/// Raised when the user chooses another unit system.
		/// </summary>
		internal static event EventHandler<UnitSystemChangedEventArgs> UnitSystemChanged;

		/// <summary>
		/// The unit system values are shown in (<see cref="Preferences.UnitSystem"/>).
		/// </summary>
		internal static UnitSystem DisplayUnitSystem
		{
			get { return Preferences.Current.UnitSystem; }
		}

		/// <summary>
		/// The width above which the performance screen's gauges smooth their values.
		/// </summary>
		internal const float DashboardSmoothingWidthThreshold = 300;

		/// <summary>
		/// The app's preferences (<see cref="Preferences.Current"/>).
		/// </summary>
		internal static Preferences Default
		{
			get { return Preferences.Current; }
		}

		/// <summary>
		/// Raises <see cref="UnitSystemChanged"/>.
		/// </summary>
		internal static void OnUnitSystemChanged(UnitSystemChangedEventArgs e)
		{
			UnitSystemChanged?.Invoke(null, e);
		}
	}
}

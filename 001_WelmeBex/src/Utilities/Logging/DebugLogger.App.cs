using System.Collections.Generic;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// What the debug log records of the app's state as it is switched on.
	/// </summary>
	public sealed partial class DebugLogger
	{
		#region Internal methods

		/// <summary>
		/// Writes the saved vehicles: a line per name, then a line per vehicle's information.
		/// </summary>
		internal void LogVehicles(IEnumerable<string> names, IEnumerable<string> information)
		{
			foreach (string name in names)
				this.write("VEHICLE", name);
			foreach (string line in information)
				this.write("VEHICLE", line);
		}

		/// <summary>
		/// Writes the calculations the user stored.
		/// </summary>
		internal void LogStoredCalcuations(string calculations)
		{
			this.write("CALCULATIONS", calculations);
		}

		/// <summary>
		/// Writes which of the app's tips (its product tour) the user has seen.
		/// </summary>
		internal void LogProductTour()
		{
			Preferences.TipPreferences tips = Preferences.Current.Tips;
			this.write("TOUR", string.Format("Dashboard {0}, map {1}, monitor tests {2}, graphing {3}", tips.DashboardTipsShown, tips.MapTipsShown, tips.MonitorTestsTipsShown, tips.GraphingTipsShown));
		}

		/// <summary>
		/// Writes the features of the user's licence.
		/// </summary>
		internal void LogLicenseFeatures(string features)
		{
			this.write("LICENSE", features);
		}

		/// <summary>
		/// Writes the gear ratios the user set.
		/// </summary>
		internal void LogCustomRatios(string ratios)
		{
			this.write("RATIOS", ratios);
		}

		#endregion
	}
}

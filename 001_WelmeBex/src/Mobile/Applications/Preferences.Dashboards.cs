using WelmeBex.Shared.SensorDashboard;
using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	internal partial class Preferences
	{
		#region Internal members

		/// <summary>
		/// Whether the dashboard offers the default dashboards when there are none.
		/// </summary>
		internal bool DisplayAlertMessageWarningNoDashboards
		{
			get { return SharedInstance.GetValueOrDefault("DisplayAlertMessageWarningNoDashboards", true); }
			set { SharedInstance.Set("DisplayAlertMessageWarningNoDashboards", value); }
		}

		/// <summary>
		/// The dashboard shown last.
		/// </summary>
		internal int ActiveDashboardId
		{
			get { return SharedInstance.GetValueOrDefault("ActiveDashboardId", 0); }
		}

		/// <summary>
		/// The page of the dashboard shown last.
		/// </summary>
		internal int ActiveDashboardPageId
		{
			get { return SharedInstance.GetValueOrDefault("ActiveDashboardPageId", 0); }
		}

		/// <summary>
		/// Keeps which dashboard, and which of its pages, is shown.
		/// </summary>
		internal void SetActiveDashboardIdAndDashboardPageId(int dashboardId, int dashboardPageId)
		{
			SharedInstance.Set("ActiveDashboardId", dashboardId);
			SharedInstance.Set("ActiveDashboardPageId", dashboardPageId);
		}

		/// <summary>
		/// Keeps the device's attitude (in radians) that the sensor gauges take as level.
		/// </summary>
		internal void SetSensorLevel(double pitch, double roll)
		{
			SharedInstance.Set("SensorLevelPitch", pitch);
			SharedInstance.Set("SensorLevelRoll", roll);
		}

		/// <summary>
		/// The dial of the performance screen's speed gauge: five labels, whole numbers, a sweep of 270 degrees, and
		/// as its band of optimal values the delta-speed timer's run, from its start to its end speed (in the units
		/// of the current unit system).
		/// </summary>
		internal DialDashboardProperties AccelerationDashboardProperties
		{
			get
			{
				TimerConfiguration run = TimerConfiguration.Get(DeltaSpeedTimer.ConfigurationKey);
				return new DialDashboardProperties { LabelDivisions = 5, LabelPrecision = 0, SweepAngle = 270,
					OptimalMin = OBD2Methods.GetSpeedInCurrentUnitSystem(run.StartSpeed), OptimalMax = OBD2Methods.GetSpeedInCurrentUnitSystem(run.EndSpeed) };
			}
		}

		#endregion
	}
}

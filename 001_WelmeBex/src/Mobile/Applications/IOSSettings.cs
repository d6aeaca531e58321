using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What to show after an acceleration run.
	/// </summary>
	public sealed class AccelSettings
	{
		/// <summary>
		/// Whether the table of acceleration times opens after a run.
		/// </summary>
		public bool OpenShowTimeTableAfterRun { get; set; }

		/// <summary>
		/// Whether a graph of the run opens after it (the table then stays closed).
		/// </summary>
		public bool OpenGraphViewAfterRun { get; set; }
	}

	/// <summary>
	/// The settings of the performance timers while the app runs: the timers' configurations, what opens after a run,
	/// and the one quarter-mile timer the panels share.
	/// </summary>
	public sealed class IOSSettings
	{
		private static readonly IOSSettings current = new IOSSettings();
		private static readonly QuarterMileTimer quarterMileTimer = new QuarterMileTimer();

		private IOSSettings()
		{
			this.AccelSettings = new AccelSettings();
		}

		/// <summary>
		/// The app's settings.
		/// </summary>
		public static IOSSettings Current
		{
			get { return current; }
		}

		/// <summary>
		/// The quarter-mile timer.
		/// </summary>
		public static QuarterMileTimer QuarterMileTimer
		{
			get { return quarterMileTimer; }
		}

		/// <summary>
		/// What opens after a run.
		/// </summary>
		public AccelSettings AccelSettings { get; }

		/// <summary>
		/// The end speed of the delta-speed timer in the units of the current unit system, e.g. "60".
		/// </summary>
		public string DeltaEndSpeedString
		{
			get { return string.Format("{0:0.#}", OBD2Methods.GetSpeedInCurrentUnitSystem(this.GetTimerConfiguration(DeltaSpeedTimer.ConfigurationKey).EndSpeed)); }
		}

		/// <summary>
		/// The configuration of the given name ("Delta": the delta-speed timer's).
		/// </summary>
		public TimerConfiguration GetTimerConfiguration(string name)
		{
			return TimerConfiguration.Get(name);
		}
	}
}

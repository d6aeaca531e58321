using System;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// What a performance timer is doing.
	/// </summary>
	public enum PerformanceTimerStatus
	{
		/// <summary>
		/// Not started.
		/// </summary>
		Ready,

		/// <summary>
		/// Started; no speed has arrived yet.
		/// </summary>
		AcquiringPIDs,

		/// <summary>
		/// Started; the vehicle answers the speed without a value.
		/// </summary>
		WaitingForValidPIDs,

		/// <summary>
		/// Waiting for the run to begin.
		/// </summary>
		WaitingForStart,

		/// <summary>
		/// A run is timed; waiting for its end.
		/// </summary>
		WaitingForFinish,

		/// <summary>
		/// Stopped, or the run completed.
		/// </summary>
		Stopped
	}

	/// <summary>
	/// The new status of a timer.
	/// </summary>
	public sealed class PerformanceTimerStatusEventArgs : EventArgs
	{
		internal PerformanceTimerStatusEventArgs(PerformanceTimerStatus status)
		{
			this.Status = status;
		}

		/// <summary>
		/// The status.
		/// </summary>
		public PerformanceTimerStatus Status { get; }
	}

	/// <summary>
	/// A timed run as a speed arrives: the seconds since it began, the tick count (DateTime.Now.Ticks) at which it
	/// began (0 when the timer was reset), and the speed.
	/// </summary>
	public sealed class ElapsedTimeEventArgs : EventArgs
	{
		internal ElapsedTimeEventArgs(double elapsedSeconds, long startTicks, double speedKmh)
		{
			this.ElapsedSeconds = elapsedSeconds;
			this.PIDElapsedSeconds = startTicks;
			this.CurrentSpeed = speedKmh;
		}

		/// <summary>
		/// Seconds since the run began.
		/// </summary>
		public double ElapsedSeconds { get; }

		/// <summary>
		/// The tick count of DateTime.Now when the run began; 0 when the timer was reset.
		/// </summary>
		public long PIDElapsedSeconds { get; }

		/// <summary>
		/// The speed in km/h.
		/// </summary>
		public double CurrentSpeed { get; }

		/// <summary>
		/// The speed in the units of the current unit system, e.g. "52.3".
		/// </summary>
		public string CurrentSpeedString
		{
			get { return string.Format("{0:0.0}", OBD2Methods.GetSpeedInCurrentUnitSystem(this.CurrentSpeed)); }
		}
	}

	/// <summary>
	/// A line of a run reached: the distance now run towards, with the seconds and the speed (in the units of the
	/// current unit system) at the line just crossed, and the speed event that crossed it.
	/// </summary>
	public sealed class ThresholdReachedEventArgs : EventArgs
	{
		internal ThresholdReachedEventArgs(QuarterMileDistance distance, double elapsedSeconds, double speedAtLine, EventArgs triggeringEventArgs)
		{
			this.Distance = distance;
			this.ElapsedSeconds = elapsedSeconds;
			this.SpeedAtLine = speedAtLine;
			this.TriggeringEventArgs = triggeringEventArgs;
		}

		/// <summary>
		/// The distance now run towards (a delta-speed run has none).
		/// </summary>
		public QuarterMileDistance Distance { get; }

		/// <summary>
		/// Seconds from the start to the line; NaN at the start.
		/// </summary>
		public double ElapsedSeconds { get; }

		/// <summary>
		/// The speed at the line; NaN at the start.
		/// </summary>
		public double SpeedAtLine { get; }

		/// <summary>
		/// The speed event that crossed the line.
		/// </summary>
		public EventArgs TriggeringEventArgs { get; }
	}

	/// <summary>
	/// A run completed: the condition that ended it (for a delta-speed run, its end speed in km/h).
	/// </summary>
	public sealed class RunCompletedEventArgs : EventArgs
	{
		internal RunCompletedEventArgs(object stopCondition, double elapsedSeconds)
		{
			this.StopCondition = stopCondition;
			this.ElapsedSeconds = elapsedSeconds;
		}

		/// <summary>
		/// What ended the run.
		/// </summary>
		public object StopCondition { get; }

		/// <summary>
		/// Seconds the run took.
		/// </summary>
		public double ElapsedSeconds { get; }
	}

	/// <summary>
	/// The speeds of a timed run: it begins above the start speed and ends at the end speed (km/h). The "Delta"
	/// configuration (0 to 60 mph at first) lasts while the app runs.
	/// </summary>
	public sealed class TimerConfiguration
	{
		private static readonly TimerConfiguration delta = new TimerConfiguration { StartSpeed = 0, EndSpeed = 60.0.MPHtoKPH() };

		/// <summary>
		/// The configuration of the given name ("Delta": the delta-speed timer's).
		/// </summary>
		public static TimerConfiguration Get(string name)
		{
			if (name != DeltaSpeedTimer.ConfigurationKey)
				throw new ArgumentException("No timer configuration is named " + name + ".", nameof(name));
			return delta;
		}

		/// <summary>
		/// The speed above which the run begins, in km/h.
		/// </summary>
		public double StartSpeed { get; set; }

		/// <summary>
		/// The speed that ends the run, in km/h.
		/// </summary>
		public double EndSpeed { get; set; }

		/// <summary>
		/// The speeds in the units of the current unit system, e.g. "0-60 mph".
		/// </summary>
		public string ConfigurationName
		{
			get
			{
				return string.Format("{0:0.#}-{1:0.#} {2}", OBD2Methods.GetSpeedInCurrentUnitSystem(this.StartSpeed),
					OBD2Methods.GetSpeedInCurrentUnitSystem(this.EndSpeed), OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH));
			}
		}
	}

	/// <summary>
	/// Times runs from the vehicle speed (PID 0D) of the live polling: started, it takes each speed as it arrives
	/// (<see cref="OnSpeed"/>), with the time it arrived, until it is stopped or the run completes.
	/// </summary>
	public abstract class TimeSpanTimer
	{
		private readonly object sync = new object();
		private bool listening;

		/// <summary>
		/// Creates the timer of the run the configuration describes.
		/// </summary>
		protected TimeSpanTimer(TimerConfiguration configuration)
		{
			this.Configuration = configuration;
		}

		/// <summary>
		/// The speeds of the run.
		/// </summary>
		public TimerConfiguration Configuration { get; }

		/// <summary>
		/// What the timer is doing.
		/// </summary>
		public PerformanceTimerStatus Status { get; private set; }

		/// <summary>
		/// Seconds of the run so far, or of the run completed.
		/// </summary>
		public double ElapsedSeconds { get; protected set; }

		/// <summary>
		/// Whether the timer waits for a run or times one.
		/// </summary>
		public bool IsRunning
		{
			get { return this.Status != PerformanceTimerStatus.Ready && this.Status != PerformanceTimerStatus.Stopped; }
		}

		/// <summary>
		/// Raised with each speed of a timed run.
		/// </summary>
		public event EventHandler<ElapsedTimeEventArgs> TimerUpdated;

		/// <summary>
		/// Raised when a run completes.
		/// </summary>
		public event EventHandler<RunCompletedEventArgs> RunCompleted;

		/// <summary>
		/// Raised when the status changes.
		/// </summary>
		public event EventHandler<PerformanceTimerStatusEventArgs> StatusUpdated;

		/// <summary>
		/// Starts waiting for a run: the live polling runs, and the speeds reach the timer.
		/// </summary>
		public virtual void Start()
		{
			this.ElapsedSeconds = 0;
			this.SetStatus(PerformanceTimerStatus.AcquiringPIDs);
			lock (this.sync)
			{
				if (!this.listening)
					PIDOperation.Instance.AddNewPIDResponseArrivedHandler(this.handleResponse);
				this.listening = true;
			}
		}

		/// <summary>
		/// Stops waiting or timing; speeds no longer reach the timer.
		/// </summary>
		public void Stop()
		{
			lock (this.sync)
			{
				if (this.listening)
					PIDOperation.Instance.RemoveNewPIDResponseArrivedHandler(this.handleResponse);
				this.listening = false;
			}
			this.SetStatus(PerformanceTimerStatus.Stopped);
		}

		/// <summary>
		/// Takes a speed (km/h) that arrived at the given time.
		/// </summary>
		protected abstract void OnSpeed(double speedKmh, DateTime time);

		/// <summary>
		/// Sets the status and raises <see cref="StatusUpdated"/> when it changes.
		/// </summary>
		protected void SetStatus(PerformanceTimerStatus status)
		{
			if (this.Status == status)
				return;
			this.Status = status;
			this.StatusUpdated?.Invoke(this, new PerformanceTimerStatusEventArgs(status));
		}

		/// <summary>
		/// Raises <see cref="TimerUpdated"/>.
		/// </summary>
		protected void OnTimerUpdated(ElapsedTimeEventArgs e)
		{
			this.TimerUpdated?.Invoke(this, e);
		}

		/// <summary>
		/// Ends the run: the timer stops, and <see cref="RunCompleted"/> is raised.
		/// </summary>
		protected void Complete(RunCompletedEventArgs e)
		{
			this.Stop();
			this.RunCompleted?.Invoke(this, e);
		}

		/// <summary>
		/// The point between two speeds where a value crosses the given level, as a fraction (0 to 1) of the way.
		/// </summary>
		protected static double Crossing(double from, double to, double level)
		{
			return to == from ? 1 : Math.Max(0, Math.Min(1, (level - from) / (to - from)));
		}

		private void handleResponse(object sender, PIDResponseEventArgs e)
		{
			PID pid = e.Block.Response.Pid;
			if (pid == null || pid.Number != 0x0D)
				return;
			double speed = e.Block.Response.Value;
			lock (this.sync)
			{
				if (!this.listening)
					return;
				if (double.IsNaN(speed))
				{
					this.SetStatus(PerformanceTimerStatus.WaitingForValidPIDs);
					return;
				}
				this.OnSpeed(speed, DateTime.Now);
			}
		}
	}
}

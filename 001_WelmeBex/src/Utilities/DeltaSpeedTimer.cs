using System;
using WelmeBex.OBD2;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Times how long the vehicle takes from one speed to another (its configuration's start and end speeds): once
	/// started, the run begins when the speed, having been at or below the start speed, rises above it, and ends when
	/// it reaches the end speed. The time of a completed run is kept as the last delta time
	/// (<see cref="OBDSession.RecordedTimes"/>, "DeltaLastTime").
	/// </summary>
	public sealed class DeltaSpeedTimer : TimeSpanTimer
	{
		/// <summary>
		/// The name of the delta-speed timer's configuration.
		/// </summary>
		public const string ConfigurationKey = "Delta";

		/// <summary>
		/// The name of the last delta time among the recorded times.
		/// </summary>
		public const string LastTimeName = "DeltaLastTime";

		private bool armed;
		private DateTime start;
		private DateTime lastTime;
		private double lastSpeed;

		/// <summary>
		/// The timer of the delta-speed configuration.
		/// </summary>
		public DeltaSpeedTimer()
			: this(TimerConfiguration.Get(ConfigurationKey))
		{
		}

		/// <summary>
		/// The timer of the given speeds.
		/// </summary>
		public DeltaSpeedTimer(TimerConfiguration configuration)
			: base(configuration)
		{
		}

		/// <summary>
		/// Seconds from the start speed to the end speed of the run completed.
		/// </summary>
		public double EndValue { get; private set; }

		/// <summary>
		/// Raised when the end speed is reached.
		/// </summary>
		public event EventHandler<ThresholdReachedEventArgs> ThresholdReached;

		/// <inheritdoc/>
		public override void Start()
		{
			this.armed = false;
			this.EndValue = double.NaN;
			base.Start();
		}

		/// <inheritdoc/>
		protected override void OnSpeed(double speedKmh, DateTime time)
		{
			if (this.Status != PerformanceTimerStatus.WaitingForFinish)
			{
				this.SetStatus(PerformanceTimerStatus.WaitingForStart);
				if (speedKmh <= this.Configuration.StartSpeed)
				{
					this.armed = true;
				}
				else if (this.armed)
				{
					// The run began where the speed crossed the start speed (the last standstill for a start from 0).
					this.start = this.lastTime + TimeSpan.FromTicks((long)((time - this.lastTime).Ticks * Crossing(this.lastSpeed, speedKmh, this.Configuration.StartSpeed)));
					this.SetStatus(PerformanceTimerStatus.WaitingForFinish);
				}
			}
			if (this.Status == PerformanceTimerStatus.WaitingForFinish)
			{
				if (speedKmh >= this.Configuration.EndSpeed)
				{
					double fraction = Crossing(this.lastSpeed, speedKmh, this.Configuration.EndSpeed);
					this.EndValue = this.ElapsedSeconds = (this.lastTime - this.start).TotalSeconds + (time - this.lastTime).TotalSeconds * fraction;
					ElapsedTimeEventArgs end = new ElapsedTimeEventArgs(this.ElapsedSeconds, this.start.Ticks, this.Configuration.EndSpeed);
					OBDSession.RecordedTimes.UpdateTime(RecordedTime.FromDisplayName(LastTimeName, this.EndValue));
					this.ThresholdReached?.Invoke(this, new ThresholdReachedEventArgs(null, this.EndValue, OBD2Methods.GetSpeedInCurrentUnitSystem(this.Configuration.EndSpeed), end));
					this.Complete(new RunCompletedEventArgs(this.Configuration.EndSpeed, this.EndValue));
				}
				else
				{
					this.ElapsedSeconds = (time - this.start).TotalSeconds;
					this.OnTimerUpdated(new ElapsedTimeEventArgs(this.ElapsedSeconds, this.start.Ticks, speedKmh));
				}
			}
			this.lastTime = time;
			this.lastSpeed = speedKmh;
		}
	}
}

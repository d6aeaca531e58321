using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;
using WelmeBex.Utilities.Strings;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A line of the quarter mile (60, 330, 660 and 1320 ft), or None.
	/// </summary>
	public sealed class QuarterMileDistance
	{
		/// <summary>
		/// No line.
		/// </summary>
		public static readonly QuarterMileDistance None = new QuarterMileDistance(0);

		/// <summary>
		/// 60 ft.
		/// </summary>
		public static readonly QuarterMileDistance Feet60 = new QuarterMileDistance(60);

		/// <summary>
		/// 330 ft.
		/// </summary>
		public static readonly QuarterMileDistance Feet330 = new QuarterMileDistance(330);

		/// <summary>
		/// 660 ft (the eighth mile).
		/// </summary>
		public static readonly QuarterMileDistance Feet660 = new QuarterMileDistance(660);

		/// <summary>
		/// 1320 ft (the quarter mile).
		/// </summary>
		public static readonly QuarterMileDistance Feet1320 = new QuarterMileDistance(1320);

		/// <summary>
		/// The lines in the order a run crosses them.
		/// </summary>
		internal static readonly QuarterMileDistance[] Lines = { Feet60, Feet330, Feet660, Feet1320 };

		private QuarterMileDistance(int feet)
		{
			this.Feet = feet;
		}

		/// <summary>
		/// The distance in feet.
		/// </summary>
		public int Feet { get; }

		/// <summary>
		/// The distance in metres.
		/// </summary>
		public double Meters
		{
			get { return this.Feet * 0.3048; }
		}

		/// <summary>
		/// The distance as shown, e.g. "60 ft".
		/// </summary>
		public string LocalizedLongString
		{
			get { return KeyValue.LocalizedValue(string.Format("{0} ft", this.Feet)); }
		}
	}

	/// <summary>
	/// A speed whose time from standstill a quarter-mile run records: 2, 5, 10, 25 and 50 (mph, or km/h in metric
	/// units).
	/// </summary>
	public sealed class QuarterMileSpeed
	{
		/// <summary>
		/// 2.
		/// </summary>
		public static readonly QuarterMileSpeed Two = new QuarterMileSpeed(2);

		/// <summary>
		/// 5.
		/// </summary>
		public static readonly QuarterMileSpeed Five = new QuarterMileSpeed(5);

		/// <summary>
		/// 10.
		/// </summary>
		public static readonly QuarterMileSpeed Ten = new QuarterMileSpeed(10);

		/// <summary>
		/// 25.
		/// </summary>
		public static readonly QuarterMileSpeed TwentyFive = new QuarterMileSpeed(25);

		/// <summary>
		/// 50.
		/// </summary>
		public static readonly QuarterMileSpeed Fifty = new QuarterMileSpeed(50);

		/// <summary>
		/// The speeds from the lowest.
		/// </summary>
		internal static readonly QuarterMileSpeed[] Speeds = { Two, Five, Ten, TwentyFive, Fifty };

		private QuarterMileSpeed(int value)
		{
			this.Value = value;
		}

		/// <summary>
		/// The speed in the units of the current unit system.
		/// </summary>
		public int Value { get; }

		/// <summary>
		/// The speed as shown, e.g. "0-50 mph".
		/// </summary>
		public string LocalizedLongString
		{
			get { return string.Format("0-{0} {1}", this.Value, OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH)); }
		}
	}

	/// <summary>
	/// Values of the quarter-mile timer.
	/// </summary>
	public static class QuarterMileConstants
	{
		/// <summary>
		/// The time a reset shows for a line not reached.
		/// </summary>
		public const double DistanceTimeReset = 0;

		/// <summary>
		/// The speed that ends a 0-60 run: 60 mph, in km/h.
		/// </summary>
		public const double ZeroToSixtyKmh = 60 * 1.609344;
	}

	/// <summary>
	/// A quarter-mile run completed, with its results.
	/// </summary>
	public sealed class QuarterMileRunCompletedEventArgs : EventArgs
	{
		internal QuarterMileRunCompletedEventArgs(QuarterMileResults results)
		{
			this.Results = results;
		}

		/// <summary>
		/// The results.
		/// </summary>
		public QuarterMileResults Results { get; }
	}

	/// <summary>
	/// Times a quarter-mile run from the vehicle speed: started with the vehicle standing, the run begins as it moves
	/// off; the distance is the speed summed over time, and the time and speed at each line (60, 330, 660, 1320 ft)
	/// and the time to each of <see cref="QuarterMileSpeed"/> are taken where they were crossed between two speeds.
	/// The run completes at 1320 ft, or at 60 mph for a 0-60 run; its results go to the results history.
	/// </summary>
	public sealed class QuarterMileTimer : TimeSpanTimer
	{
		private readonly object sync = new object();
		private readonly Dictionary<QuarterMileDistance, Tuple<double, double>> lines = new Dictionary<QuarterMileDistance, Tuple<double, double>>();
		private readonly Dictionary<QuarterMileSpeed, double> speeds = new Dictionary<QuarterMileSpeed, double>();
		private readonly List<Tuple<double, double>> samples = new List<Tuple<double, double>>();
		private bool zeroToSixty;
		private bool standing;
		private DateTime start;
		private DateTime lastTime;
		private double lastSpeed;
		private double meters;

		/// <summary>
		/// Creates the timer.
		/// </summary>
		public QuarterMileTimer()
			: base(new TimerConfiguration { StartSpeed = 0 })
		{
		}

		/// <summary>
		/// The results of the last run completed; null before one.
		/// </summary>
		public QuarterMileResults DeltaSpeeds { get; private set; }

		/// <summary>
		/// Whether the current run has begun (the vehicle moved off).
		/// </summary>
		public bool HasRunStarted { get; private set; }

		/// <summary>
		/// Whether the timer waits for a run or times one.
		/// </summary>
		public bool IsInProgress
		{
			get { return this.IsRunning; }
		}

		/// <summary>
		/// Raised as a line is crossed (and at the start), with the distance now run towards.
		/// </summary>
		public event EventHandler<ThresholdReachedEventArgs> DistanceThresholdReached;

		/// <summary>
		/// Raised as the vehicle moves off.
		/// </summary>
		public event EventHandler RunStarted;

		/// <summary>
		/// Raised when the run completes.
		/// </summary>
		public event EventHandler<QuarterMileRunCompletedEventArgs> QuarterMileRunCompleted;

		/// <summary>
		/// Waits for a quarter-mile run.
		/// </summary>
		public override void Start()
		{
			this.begin(false);
		}

		/// <summary>
		/// Waits for a run that ends at 60 mph.
		/// </summary>
		public void ZeroToSixtyRun()
		{
			this.begin(true);
		}

		/// <summary>
		/// Stops the run and has the display reset (a timer update of start 0).
		/// </summary>
		public void Cancel()
		{
			this.Stop();
			this.OnTimerUpdated(new ElapsedTimeEventArgs(0, 0, 0));
		}

		/// <summary>
		/// Seconds from the start to the line; NaN while it is not reached.
		/// </summary>
		public double GetTime(QuarterMileDistance distance)
		{
			lock (this.sync)
			{
				Tuple<double, double> line;
				return this.lines.TryGetValue(distance, out line) ? line.Item1 : double.NaN;
			}
		}

		/// <summary>
		/// Ends a run when the app leaves the foreground: it cannot be timed there.
		/// </summary>
		internal void UIHelper_IsForegroundValueChanged(object sender, BoolChangedEventArgs e)
		{
			if (!e.NewValue && this.IsInProgress)
				this.Cancel();
		}

		/// <inheritdoc/>
		protected override void OnSpeed(double speedKmh, DateTime time)
		{
			if (!this.HasRunStarted)
			{
				this.SetStatus(PerformanceTimerStatus.WaitingForStart);
				if (speedKmh <= 0)
				{
					this.standing = true;
				}
				else if (this.standing)
				{
					// The run began at the last standstill.
					this.start = this.lastTime;
					this.HasRunStarted = true;
					this.lastSpeed = 0;
					this.samples.Add(Tuple.Create(0.0, 0.0));
					this.SetStatus(PerformanceTimerStatus.WaitingForFinish);
					this.RunStarted?.Invoke(this, EventArgs.Empty);
					this.DistanceThresholdReached?.Invoke(this, new ThresholdReachedEventArgs(QuarterMileDistance.Feet60, double.NaN, double.NaN, EventArgs.Empty));
				}
			}
			if (this.HasRunStarted)
				this.timeRun(speedKmh, time);
			this.lastTime = time;
			this.lastSpeed = speedKmh;
		}

		private void begin(bool zeroToSixty)
		{
			lock (this.sync)
			{
				this.lines.Clear();
				this.speeds.Clear();
				this.samples.Clear();
			}
			this.zeroToSixty = zeroToSixty;
			this.standing = false;
			this.HasRunStarted = false;
			this.meters = 0;
			base.Start();
		}

		private void timeRun(double speedKmh, DateTime time)
		{
			double from = (this.lastTime - this.start).TotalSeconds;
			double seconds = (time - this.start).TotalSeconds;
			double fromMeters = this.meters;
			this.meters += (this.lastSpeed + speedKmh) / 2 / 3.6 * (seconds - from);
			this.ElapsedSeconds = seconds;
			lock (this.sync)
			{
				this.samples.Add(Tuple.Create(seconds, speedKmh));
				foreach (QuarterMileSpeed split in QuarterMileSpeed.Speeds.Where(s => !this.speeds.ContainsKey(s)))
				{
					double kmh = OBD2Methods.GetSpeedInKmh(split.Value);
					if (speedKmh >= kmh)
						this.speeds[split] = from + (seconds - from) * Crossing(this.lastSpeed, speedKmh, kmh);
				}
			}
			ElapsedTimeEventArgs update = new ElapsedTimeEventArgs(seconds, this.start.Ticks, speedKmh);
			for (int i = 0; i < QuarterMileDistance.Lines.Length; i++)
			{
				QuarterMileDistance line = QuarterMileDistance.Lines[i];
				if (this.meters < line.Meters || this.GetTime(line) >= 0)
					continue;
				double fraction = Crossing(fromMeters, this.meters, line.Meters);
				double lineSeconds = from + (seconds - from) * fraction;
				double lineKmh = this.lastSpeed + (speedKmh - this.lastSpeed) * fraction;
				lock (this.sync)
				{
					this.lines[line] = Tuple.Create(lineSeconds, lineKmh);
				}
				if (i + 1 < QuarterMileDistance.Lines.Length)
					this.DistanceThresholdReached?.Invoke(this, new ThresholdReachedEventArgs(QuarterMileDistance.Lines[i + 1], lineSeconds, OBD2Methods.GetSpeedInCurrentUnitSystem(lineKmh), update));
			}
			this.OnTimerUpdated(update);
			if (this.GetTime(QuarterMileDistance.Feet1320) >= 0 || (this.zeroToSixty && speedKmh >= QuarterMileConstants.ZeroToSixtyKmh))
				this.complete();
		}

		private void complete()
		{
			QuarterMileResults results;
			lock (this.sync)
			{
				results = new QuarterMileResults(DateTime.Now, this.lines, this.speeds);
				ResultsHistoryManager.Instance.Add(results, this.samples);
			}
			this.DeltaSpeeds = results;
			this.Complete(new RunCompletedEventArgs(this.zeroToSixty ? (object)QuarterMileConstants.ZeroToSixtyKmh : QuarterMileDistance.Feet1320, this.ElapsedSeconds));
			this.QuarterMileRunCompleted?.Invoke(this, new QuarterMileRunCompletedEventArgs(results));
		}
	}
}

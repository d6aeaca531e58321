using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The time (and speed) of a line or a speed of a run.
	/// </summary>
	public sealed class QuarterMileSplit
	{
		internal QuarterMileSplit(double seconds, double speedKmh)
		{
			this.Seconds = seconds;
			this.SpeedKmh = speedKmh;
		}

		/// <summary>
		/// Seconds from the start; NaN when not reached.
		/// </summary>
		public double Seconds { get; }

		/// <summary>
		/// The speed at the line in km/h; NaN when not taken.
		/// </summary>
		public double SpeedKmh { get; }

		/// <summary>
		/// The time as shown, e.g. "2.105"; "--" when not reached.
		/// </summary>
		public string TimeString
		{
			get { return double.IsNaN(this.Seconds) ? "--" : this.Seconds.ToString("0.000", CultureInfo.CurrentCulture); }
		}

		/// <summary>
		/// The speed in the units of the current unit system, e.g. "62.4"; "--" when not taken.
		/// </summary>
		public string SpeedAtLineString
		{
			get { return double.IsNaN(this.SpeedKmh) ? "--" : OBD2Methods.GetSpeedInCurrentUnitSystem(this.SpeedKmh).ToString("0.0", CultureInfo.CurrentCulture); }
		}
	}

	/// <summary>
	/// The results of a quarter-mile run: when it completed, the time and speed at each line and the time to each
	/// speed (every line and speed is there; those not reached show "--").
	/// </summary>
	public sealed class QuarterMileResults
	{
		internal QuarterMileResults(DateTime dateCompleted, IDictionary<QuarterMileDistance, Tuple<double, double>> lines, IDictionary<QuarterMileSpeed, double> speeds)
		{
			this.DateCompleted = dateCompleted;
			this.Distances = QuarterMileDistance.Lines.ToDictionary(d => d, d => lines.TryGetValue(d, out Tuple<double, double> line) ? new QuarterMileSplit(line.Item1, line.Item2) : new QuarterMileSplit(double.NaN, double.NaN));
			this.Speeds = QuarterMileSpeed.Speeds.ToDictionary(s => s, s => new QuarterMileSplit(speeds.TryGetValue(s, out double seconds) ? seconds : double.NaN, double.NaN));
		}

		/// <summary>
		/// When the run completed.
		/// </summary>
		public DateTime DateCompleted { get; }

		/// <summary>
		/// When the run completed, as shown.
		/// </summary>
		public string DateCompletedString
		{
			get { return this.DateCompleted.ToString("g", CultureInfo.CurrentCulture); }
		}

		/// <summary>
		/// The lines.
		/// </summary>
		public Dictionary<QuarterMileDistance, QuarterMileSplit> Distances { get; }

		/// <summary>
		/// The speeds.
		/// </summary>
		public Dictionary<QuarterMileSpeed, QuarterMileSplit> Speeds { get; }

		/// <summary>
		/// Whether the run reached any of the speeds.
		/// </summary>
		public bool HasResults
		{
			get { return this.Speeds.Values.Any(s => !double.IsNaN(s.Seconds)); }
		}

		/// <summary>
		/// The results as a line of the results history: the date, then time and speed (km/h) of each line, then the
		/// time to each speed.
		/// </summary>
		internal string ToCsvLine()
		{
			IEnumerable<double> values = this.Distances.Values.SelectMany(d => new[] { d.Seconds, d.SpeedKmh }).Concat(this.Speeds.Values.Select(s => s.Seconds));
			return string.Join(",", new[] { this.DateCompleted.ToString("o", CultureInfo.InvariantCulture) }.Concat(values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture))));
		}
	}
}

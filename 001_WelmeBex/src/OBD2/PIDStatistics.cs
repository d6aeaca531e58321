using System;
using System.Globalization;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The lowest, highest and average value a parameter has had since its statistics began. An instance does not
	/// change: <see cref="With"/> gives the statistics with one more value.
	/// </summary>
	public sealed class PIDStatistics
	{
		#region Private fields

		private readonly PID pid;
		private readonly double total;
		private readonly int count;

		#endregion

		#region Initialization

		/// <summary>
		/// Starts the statistics of a parameter with its first value.
		/// </summary>
		internal PIDStatistics(PID pid, double value)
			: this(pid, value, value, value, 1, value)
		{
		}

		private PIDStatistics(PID pid, double minimum, double maximum, double total, int count, double last)
		{
			this.Last = last;
			this.pid = pid;
			this.Minimum = minimum;
			this.Maximum = maximum;
			this.total = total;
			this.count = count;
		}

		#endregion

		#region Public members

		/// <summary>
		/// The lowest value.
		/// </summary>
		public double Minimum { get; }

		/// <summary>
		/// The highest value.
		/// </summary>
		public double Maximum { get; }

		/// <summary>
		/// The latest value.
		/// </summary>
		public double Last { get; }

		/// <summary>
		/// The mean of the values.
		/// </summary>
		public double Average
		{
			get
			{
				return this.total / this.count;
			}
		}

		/// <summary>
		/// The statistics as shown beside the value, e.g. "(min 780, avg 812, max 860)".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "(min {0}, avg {1}, max {2})", this.pid.FormatNumber(this.Minimum), this.pid.FormatNumber(this.Average), this.pid.FormatNumber(this.Maximum));
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// These statistics with one more value.
		/// </summary>
		internal PIDStatistics With(double value)
		{
			return new PIDStatistics(this.pid, Math.Min(this.Minimum, value), Math.Max(this.Maximum, value), this.total + value, this.count + 1, value);
		}

		#endregion
	}
}

using System;
using System.Globalization;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A trip total that grows with a live value: each value of its parameter gives a rate (units per hour)
	/// that holds until the next one; a rate older than <see cref="StaleAfter"/> counts no further.
	/// </summary>
	public class TripMeter : LoggableItem
	{
		#region Private fields

		/// <summary>
		/// How long a live value counts without a newer one.
		/// </summary>
		internal static readonly TimeSpan StaleAfter = TimeSpan.FromSeconds(5);

		private readonly object sync = new object();
		private readonly string pidName;
		private readonly Func<double, double> ratePerHour;
		private double rate;
		private DateTime lastValue = DateTime.MinValue;
		private DateTime countedTo = DateTime.MinValue;
		private double total;

		#endregion

		#region Initialization

		/// <summary>
		/// A meter in the given units that grows at ratePerHour(value) per hour, value being the latest value of
		/// the standard parameter pidNumber.
		/// </summary>
		internal TripMeter(string name, string category, string units, int pidNumber, Func<double, double> ratePerHour)
			: base(name, category)
		{
			this.pidName = PID.Find(pidNumber).Name;
			this.Units = units;
			this.ratePerHour = ratePerHour;
		}

		#endregion

		#region Public members

		/// <summary>
		/// The total since the last reset.
		/// </summary>
		public double Total
		{
			get
			{
				lock (this.sync)
					return this.total;
			}
		}

		/// <summary>
		/// The total as shown: two decimals and the units.
		/// </summary>
		public string Text
		{
			get { return this.Total.ToString("0.00", CultureInfo.CurrentCulture) + " " + this.Units; }
		}

		/// <summary>
		/// Starts the total again from zero.
		/// </summary>
		public void Reset()
		{
			lock (this.sync)
			{
				this.total = 0;
				if (this.countedTo != DateTime.MinValue)
					this.countedTo = DateTime.Now;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// A live value came at the given time: the total counts up to then at the old rate, then at the new one
		/// when the value is of the meter's parameter.
		/// </summary>
		internal void Sample(string name, double value, DateTime now)
		{
			if (name != this.pidName)
				return;
			lock (this.sync)
			{
				this.Update(now);
				this.rate = this.ratePerHour(value);
				this.lastValue = now;
				this.countedTo = now;
			}
		}

		/// <summary>
		/// Counts the total up to the given time at the latest rate (no further than the rate holds).
		/// </summary>
		internal void Update(DateTime now)
		{
			lock (this.sync)
			{
				DateTime until = now < this.lastValue + StaleAfter ? now : this.lastValue + StaleAfter;
				if (until > this.countedTo && this.countedTo != DateTime.MinValue)
				{
					this.total += this.rate * (until - this.countedTo).TotalHours;
					this.countedTo = until;
				}
			}
		}

		#endregion
	}
}

using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A live value that has just arrived: what it is, how it is shown, and the statistics of the values so far.
	/// </summary>
	public sealed partial class PIDResponseEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the arguments; <paramref name="statistics"/> is null for a value that is not a quantity.
		/// </summary>
		internal PIDResponseEventArgs(string key, string formattedValue, PIDStatistics statistics)
		{
			this.Key = key;
			this.FormattedValue = formattedValue;
			this.Statistics = statistics;
		}

		/// <summary>
		/// What the value is (a parameter's name); one key per row of a live display.
		/// </summary>
		public string Key { get; }

		/// <summary>
		/// The value as shown, with its units.
		/// </summary>
		public string FormattedValue { get; }

		/// <summary>
		/// The lowest, highest and average value so far; null when the value is not a quantity.
		/// </summary>
		public PIDStatistics Statistics { get; }
	}
}

namespace WelmeBex.Utilities.Filter
{
	/// <summary>
	/// A single-pole infinite impulse response filter (exponential smoothing): each update moves the
	/// output toward the input, output = pole * output + (1 - pole) * input. A pole of 0 passes the
	/// input through; the nearer the pole is to 1, the slower the output follows.
	/// </summary>
	public class SinglePoleIIRFilter
	{
		/// <summary>
		/// Creates the filter with its pole; the output starts at 0.
		/// </summary>
		public SinglePoleIIRFilter(double filterPole)
		{
			this.FilterPole = filterPole;
		}

		/// <summary>
		/// The pole of the filter, kept for the callers that update it with <see cref="Process"/>.
		/// </summary>
		public double FilterPole { get; set; }

		/// <summary>
		/// The output after the last update.
		/// </summary>
		public double Value { get; private set; }

		/// <summary>
		/// Runs numberOfUpdates updates of the filter toward input with the given pole and gives the output.
		/// </summary>
		public double Process(double input, double pole, int numberOfUpdates)
		{
			for (int i = 0; i < numberOfUpdates; i++)
			{
				this.Value = pole * this.Value + (1 - pole) * input;
			}
			return this.Value;
		}

		/// <summary>
		/// Sets the output to value, so the next update starts from there.
		/// </summary>
		public void ForceCurrentValue(double value)
		{
			this.Value = value;
		}
	}
}

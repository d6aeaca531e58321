using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.Utilities.Filter
{
	/// <summary>
	/// A finite impulse response filter of one signal: each output is the average of the last
	/// <see cref="FilterOrder"/> inputs (a moving average).
	/// </summary>
	public class FIRFilterSingle
	{
		private readonly Queue<double> inputs = new Queue<double>();

		/// <summary>
		/// Creates a filter over the given number of inputs (1: each value passes as it is).
		/// </summary>
		public FIRFilterSingle(int filterOrder = 1)
		{
			this.FilterOrder = filterOrder;
		}

		/// <summary>
		/// How many inputs each output averages.
		/// </summary>
		public int FilterOrder { get; }

		/// <summary>
		/// Takes an input and gives the average of the last <see cref="FilterOrder"/> inputs.
		/// </summary>
		public double Filter(double input)
		{
			this.inputs.Enqueue(input);
			while (this.inputs.Count > this.FilterOrder)
				this.inputs.Dequeue();
			return this.inputs.Average();
		}

		/// <summary>
		/// Forgets the inputs.
		/// </summary>
		public void Clear()
		{
			this.inputs.Clear();
		}
	}
}

using System.Diagnostics;
using OxyPlot;

namespace WelmeBex.Graphing
{
	/// <summary>
	/// The values of one graphed item over time: each value is placed at the seconds since the first.
	/// </summary>
	public abstract class GraphDataSource
	{
		readonly Stopwatch clock = new Stopwatch();

		/// <summary>
		/// The colour the values are drawn in.
		/// </summary>
		public OxyColor Color { get; set; }

		/// <summary>
		/// The lowest X shown.
		/// </summary>
		public abstract double XMin { get; }

		/// <summary>
		/// The highest X shown.
		/// </summary>
		public abstract double XMax { get; }

		/// <summary>
		/// The X of the latest value.
		/// </summary>
		public abstract double LastX { get; }

		/// <summary>
		/// How many values are held.
		/// </summary>
		public abstract int Count { get; }

		/// <summary>
		/// Adds a value now: at the seconds since the first value (or since the last clear).
		/// </summary>
		public void AddValue(double y)
		{
			this.clock.Start();
			this.Add(this.clock.Elapsed.TotalSeconds, y);
		}

		/// <summary>
		/// Stores a value at the given X.
		/// </summary>
		protected abstract void Add(double x, double y);

		/// <summary>
		/// Forgets the values: the next one starts again at X 0.
		/// </summary>
		public virtual void Clear()
		{
			this.clock.Reset();
		}
	}
}

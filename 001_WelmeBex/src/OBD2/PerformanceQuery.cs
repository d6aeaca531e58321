using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A named reading of some parameters: after a delay, the parameters are read in turn, and the round is
	/// repeated a number of times with a pause before each repeat.
	/// </summary>
	public sealed class PerformanceQuery
	{
		/// <summary>
		/// The query: its name, how many times the first round is repeated, the pause before each repeat and the
		/// delay before the first round (milliseconds), and the parameters.
		/// </summary>
		public PerformanceQuery(string name, int repeats, int intervalMilliseconds, int delayMilliseconds, List<PID> pids)
		{
			this.Name = name;
			this.Repeats = repeats;
			this.IntervalMilliseconds = intervalMilliseconds;
			this.DelayMilliseconds = delayMilliseconds;
			this.Pids = pids;
		}

		/// <summary>
		/// The query's name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// How long to wait before the first round, in milliseconds.
		/// </summary>
		public int DelayMilliseconds { get; }

		/// <summary>
		/// How long to wait before each repeat, in milliseconds.
		/// </summary>
		public int IntervalMilliseconds { get; }

		/// <summary>
		/// How many times the first round is repeated (0: the parameters are read once).
		/// </summary>
		public int Repeats { get; }

		/// <summary>
		/// The parameters read in each round.
		/// </summary>
		public List<PID> Pids { get; }
	}
}

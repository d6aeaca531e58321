using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How fast the live values are read (<see cref="ScanTool.NewPIDTimingAvailable"/>): the time each parameter
	/// of the last frame took, and the adapter's errors on the connection so far.
	/// </summary>
	public sealed class PIDMonitorTimingEventArgs : EventArgs
	{
		/// <summary>
		/// The timing of a frame.
		/// </summary>
		internal PIDMonitorTimingEventArgs(double millisecondsPerPID, int adapterErrorCount)
		{
			this.MillisecondsPerPID = millisecondsPerPID;
			this.AdapterErrorCount = adapterErrorCount;
		}

		/// <summary>
		/// The milliseconds each parameter of the frame took to read.
		/// </summary>
		public double MillisecondsPerPID { get; }

		/// <summary>
		/// How many requests the adapter has answered with an error since the connection came up.
		/// </summary>
		public int AdapterErrorCount { get; }
	}
}

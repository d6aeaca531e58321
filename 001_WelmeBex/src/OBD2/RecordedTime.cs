using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A named time of the performance timers, e.g. the last and the fastest delta-speed times.
	/// </summary>
	public sealed class RecordedTime
	{
		private RecordedTime(string displayName, double secondsRecorded)
		{
			this.DisplayName = displayName;
			this.SecondsRecorded = secondsRecorded;
		}

		/// <summary>
		/// The time's name.
		/// </summary>
		public string DisplayName { get; }

		/// <summary>
		/// The seconds.
		/// </summary>
		public double SecondsRecorded { get; }

		/// <summary>
		/// A time of the given name.
		/// </summary>
		public static RecordedTime FromDisplayName(string displayName, double secondsRecorded)
		{
			return new RecordedTime(displayName, secondsRecorded);
		}
	}

	/// <summary>
	/// The times the performance timers record while the app runs, in the order recorded.
	/// </summary>
	public sealed class RecordedTimes
	{
		private readonly object sync = new object();
		private readonly List<RecordedTime> times = new List<RecordedTime>();

		/// <summary>
		/// The time recorded last; null before the first.
		/// </summary>
		public RecordedTime LastTime
		{
			get { lock (this.sync) return this.times.LastOrDefault(); }
		}

		/// <summary>
		/// Records a time.
		/// </summary>
		public void AddTime(RecordedTime time)
		{
			lock (this.sync)
				this.times.Add(time);
		}

		/// <summary>
		/// The time of the given name recorded last; null when there is none.
		/// </summary>
		public RecordedTime GetRecord(string displayName)
		{
			lock (this.sync)
				return this.times.LastOrDefault(t => t.DisplayName == displayName);
		}

		/// <summary>
		/// Records a time in place of those of its name.
		/// </summary>
		public void UpdateTime(RecordedTime time)
		{
			lock (this.sync)
			{
				this.times.RemoveAll(t => t.DisplayName == time.DisplayName);
				this.times.Add(time);
			}
		}
	}

	public static partial class OBDSession
	{
		private static readonly RecordedTimes recordedTimes = new RecordedTimes();

		/// <summary>
		/// The times the performance timers recorded since the app started.
		/// </summary>
		public static RecordedTimes RecordedTimes
		{
			get { return recordedTimes; }
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using SQLite;
using WelmeBex.Utilities;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What an acceleration time measures.
	/// </summary>
	public enum AccelType
	{
		/// <summary>
		/// The time from one speed to another.
		/// </summary>
		Speed
	}

	/// <summary>
	/// An acceleration time kept (<see cref="AccelRepository"/>).
	/// </summary>
	public sealed class AccelTime
	{
		/// <summary>
		/// The key.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		/// <summary>
		/// What it measures.
		/// </summary>
		public AccelType Type { get; set; }

		/// <summary>
		/// The seconds, as written.
		/// </summary>
		public string Time { get; set; }

		/// <summary>
		/// The day, as written.
		/// </summary>
		public string Date { get; set; }

		/// <summary>
		/// The app session it was taken in.
		/// </summary>
		public string SessionId { get; set; }
	}

	/// <summary>
	/// A delta-speed test kept (<see cref="PerformanceTestRepository"/>): its speeds (km/h) and seconds.
	/// </summary>
	public sealed class PerformanceTest
	{
		/// <summary>
		/// The key.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		/// <summary>
		/// The kind of test.
		/// </summary>
		public int TestType { get; set; }

		/// <summary>
		/// The speed the run began above.
		/// </summary>
		public double StartSpeed { get; set; }

		/// <summary>
		/// The speed that ended it.
		/// </summary>
		public double EndSpeed { get; set; }

		/// <summary>
		/// The seconds from the one to the other.
		/// </summary>
		public double Seconds { get; set; }

		/// <summary>
		/// The app session it was taken in.
		/// </summary>
		public string SessionId { get; set; }
	}

	/// <summary>
	/// The acceleration times, kept in the database.
	/// </summary>
	public sealed class AccelRepository
	{
		internal AccelRepository(SQLiteConnection dataProvider)
		{
			this.DataProvider = dataProvider;
			dataProvider.CreateTable<AccelTime>();
		}

		/// <summary>
		/// The database connection the repository reads and writes through.
		/// </summary>
		public SQLiteConnection DataProvider { get; }

		/// <summary>
		/// Keeps a time: what it measures, its seconds and day as written, and the session.
		/// </summary>
		public void AddAccelTime(AccelType type, string time, string date, string sessionId)
		{
			this.DataProvider.Insert(new AccelTime { Type = type, Time = time, Date = date, SessionId = sessionId });
		}

		/// <summary>
		/// Every time kept, the newest first.
		/// </summary>
		public List<AccelTime> GetAccelTimes()
		{
			return this.DataProvider.Table<AccelTime>().OrderByDescending(t => t.Id).ToList();
		}
	}

	/// <summary>
	/// The delta-speed tests, kept in the database.
	/// </summary>
	public sealed class PerformanceTestRepository
	{
		internal PerformanceTestRepository(SQLiteConnection dataProvider)
		{
			this.DataProvider = dataProvider;
			dataProvider.CreateTable<PerformanceTest>();
		}

		/// <summary>
		/// The database connection the repository reads and writes through.
		/// </summary>
		public SQLiteConnection DataProvider { get; }

		/// <summary>
		/// Keeps the test the timer completed: its speeds and seconds, with the kind of test and the session.
		/// </summary>
		public void AddPerformanceTest(DeltaSpeedTimer timer, SQLiteConnection dataProvider, int testType, string sessionId)
		{
			dataProvider.Insert(new PerformanceTest { TestType = testType, StartSpeed = timer.Configuration.StartSpeed, EndSpeed = timer.Configuration.EndSpeed, Seconds = timer.EndValue, SessionId = sessionId });
		}
	}

	public sealed partial class UnitOfWork
	{
		/// <summary>
		/// The acceleration times.
		/// </summary>
		public AccelRepository AccelRepository { get; private set; }

		/// <summary>
		/// The delta-speed tests.
		/// </summary>
		public PerformanceTestRepository PerformanceTestRepository { get; private set; }
	}
}

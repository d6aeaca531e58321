using WelmeBex.OBD2;

namespace WelmeBex.Resources.Store
{
	/// <summary>
	/// Keeps the most recent results the vehicle gave of each kind of test, for the app's reports.
	/// </summary>
	public sealed class RecentReportStore
	{
		private static readonly object sync = new object();
		private static Service05Results oxygenSensorResults;
		private static Service06Results onBoardTestResults;

		/// <summary>
		/// Keeps the oxygen sensor results as the most recent.
		/// </summary>
		public void SetRecentReportForPID(Service05Results results)
		{
			lock (sync)
			{
				oxygenSensorResults = results;
			}
		}

		/// <summary>
		/// Keeps the on-board test results as the most recent.
		/// </summary>
		public void SetRecentReportForPID(Service06Results results)
		{
			lock (sync)
			{
				onBoardTestResults = results;
			}
		}
	}
}

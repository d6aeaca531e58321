using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The history of the quarter-mile runs: each completed run's results are added to the results file
	/// (Performance/PerformanceResults.csv of the app data, a line a run) and the speeds of its run to the
	/// unprocessed file (the last run's seconds and km/h, a line a speed); the export of the results goes to the
	/// Export folder beside them.
	/// </summary>
	public sealed class ResultsHistoryManager
	{
		private static readonly ResultsHistoryManager instance = new ResultsHistoryManager();
		private readonly object sync = new object();

		private ResultsHistoryManager()
		{
		}

		/// <summary>
		/// The app's results history.
		/// </summary>
		public static ResultsHistoryManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The name of the results file.
		/// </summary>
		public const string PerformanceResultsFileName = "PerformanceResults.csv";

		/// <summary>
		/// The folder of the history.
		/// </summary>
		public static string PerformanceResultsDirectoryPath
		{
			get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "Performance"); }
		}

		/// <summary>
		/// The results file.
		/// </summary>
		public static string PerformanceResultsFilePath
		{
			get { return Path.Combine(PerformanceResultsDirectoryPath, PerformanceResultsFileName); }
		}

		/// <summary>
		/// The speeds of the last run.
		/// </summary>
		public static string PerformanceResultsUnprocessedFilePath
		{
			get { return Path.Combine(PerformanceResultsDirectoryPath, "PerformanceResultsUnprocessed.csv"); }
		}

		/// <summary>
		/// The app's name and version, written with an export.
		/// </summary>
		public static string AppInformationFilePath
		{
			get { return Path.Combine(PerformanceResultsDirectoryPath, "AppInformation.txt"); }
		}

		/// <summary>
		/// The device's model and system, written with an export.
		/// </summary>
		public static string DeviceInformationFilePath
		{
			get { return Path.Combine(PerformanceResultsDirectoryPath, "DeviceInformation.txt"); }
		}

		/// <summary>
		/// The folder of the export.
		/// </summary>
		public static string PerformanceResultsExportDirectoryPath
		{
			get { return Path.Combine(PerformanceResultsDirectoryPath, "Export"); }
		}

		/// <summary>
		/// The zip of the results that a share sends.
		/// </summary>
		public static string QuarterMileResultsExportFilePath
		{
			get { return Path.Combine(PerformanceResultsExportDirectoryPath, "QuarterMileResults.zip"); }
		}

		/// <summary>
		/// The results of the last run completed since the app started; null before one.
		/// </summary>
		public QuarterMileResults LatestPerformanceResult { get; private set; }

		/// <summary>
		/// Adds the results of a run, with its speeds (seconds from the start and km/h).
		/// </summary>
		internal void Add(QuarterMileResults results, IEnumerable<Tuple<double, double>> speeds)
		{
			lock (this.sync)
			{
				Directory.CreateDirectory(PerformanceResultsDirectoryPath);
				File.AppendAllLines(PerformanceResultsFilePath, new[] { results.ToCsvLine() });
				File.WriteAllLines(PerformanceResultsUnprocessedFilePath, speeds.Select(s => string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.#}", s.Item1, s.Item2)));
				this.LatestPerformanceResult = results;
			}
		}
	}
}

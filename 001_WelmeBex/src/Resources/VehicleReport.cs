using System.Collections.Generic;
using System.IO;
using SQLite;
using WelmeBex.WebServices.VehicleReportingv2;
using Report = WelmeBex.WebServices.VehicleReportingv2.VehicleReport;

namespace WelmeBex.Resources
{
	/// <summary>
	/// The vehicle reports kept on the device: the rows of the web-service library's report classes, in three
	/// SQLite databases (the supported-item bitmaps, the report information and the vehicles), tied together by the
	/// report's fingerprint. A vehicle row's synchronization state says whether its report is still to be sent.
	/// </summary>
	internal static class VehicleReport
	{
		#region Private fields

		private static readonly object sync = new object();
		private static SQLiteConnection uniqueCodes;
		private static SQLiteConnection settings;
		private static SQLiteConnection builds;

		#endregion

		#region Internal methods

		/// <summary>
		/// Opens the three databases, creating them (and their folders and tables) when missing: the supported-item
		/// bitmaps at uniqueCodesPath, the report information at settingsPath, the vehicles at buildsPath.
		/// </summary>
		internal static void InitializeDataSource(string uniqueCodesPath, string settingsPath, string buildsPath)
		{
			lock (sync)
			{
				uniqueCodes = open(uniqueCodesPath);
				uniqueCodes.CreateTable<SupportedItemBitmap>();
				settings = open(settingsPath);
				settings.CreateTable<ReportInformation>();
				builds = open(buildsPath);
				builds.CreateTable<Vehicle>();
			}
		}

		/// <summary>
		/// Whether a report with the fingerprint is kept.
		/// </summary>
		internal static bool Contains(string fingerprint)
		{
			lock (sync)
			{
				return builds.Find<Vehicle>(fingerprint) != null;
			}
		}

		/// <summary>
		/// Keeps the report, in place of the one with the same fingerprint.
		/// </summary>
		internal static void Save(Report report)
		{
			string fingerprint = report.Vehicle.Fingerprint;
			lock (sync)
			{
				settings.InsertOrReplace(report.ReportInformation);
				uniqueCodes.Table<SupportedItemBitmap>().Delete(bitmap => bitmap.Fingerprint == fingerprint);
				uniqueCodes.InsertAll(report.SupportedItems);
				builds.InsertOrReplace(report.Vehicle);
			}
		}

		/// <summary>
		/// The reports kept whose vehicle requires synchronization.
		/// </summary>
		internal static List<Report> PendingReports()
		{
			List<Report> reports = new List<Report>();
			lock (sync)
			{
				foreach (Vehicle vehicle in builds.Table<Vehicle>().Where(v => v.SynchronizationState == SynchronizationState.SynchronizationRequired).ToList())
				{
					string fingerprint = vehicle.Fingerprint;
					reports.Add(new Report
					{
						ReportInformation = settings.Find<ReportInformation>(fingerprint),
						Vehicle = vehicle,
						SupportedItems = uniqueCodes.Table<SupportedItemBitmap>().Where(bitmap => bitmap.Fingerprint == fingerprint).OrderBy(bitmap => bitmap.Id).ToList()
					});
				}
			}
			return reports;
		}

		/// <summary>
		/// Keeps the new synchronization state of the report's vehicle.
		/// </summary>
		internal static void SetSynchronizationState(Report report, SynchronizationState state)
		{
			lock (sync)
			{
				report.Vehicle.SynchronizationState = state;
				builds.Update(report.Vehicle);
			}
		}

		#endregion

		#region Private methods

		private static SQLiteConnection open(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			return new SQLiteConnection(path);
		}

		#endregion
	}
}

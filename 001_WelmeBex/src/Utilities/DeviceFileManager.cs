using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The files of the device that an export of the performance results carries, and their zip.
	/// </summary>
	public sealed class DeviceFileManager
	{
		private static readonly DeviceFileManager instance = new DeviceFileManager();

		private DeviceFileManager()
		{
		}

		/// <summary>
		/// The app's device files.
		/// </summary>
		public static DeviceFileManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The results history.
		/// </summary>
		public ResultsHistoryManager PerformanceResults
		{
			get { return ResultsHistoryManager.Instance; }
		}

		/// <summary>
		/// Writes the app's and the device's information beside the results, clears the export folder and zips the
		/// results history with them (and the trouble code and data event files, where they exist) into the export zip (<see cref="ResultsHistoryManager.QuarterMileResultsExportFilePath"/>),
		/// then hands the files and the zip to the user's next step, onExported, on the main thread.
		/// </summary>
		public void SerializeExportZipClearAndNotifyUser(Action<DeviceFileManager, string> onExported)
		{
			Directory.CreateDirectory(ResultsHistoryManager.PerformanceResultsDirectoryPath);
			File.WriteAllText(ResultsHistoryManager.AppInformationFilePath, Information.PartNumberText + Environment.NewLine);
			UIDevice device = UIDevice.CurrentDevice;
			File.WriteAllText(ResultsHistoryManager.DeviceInformationFilePath, device.Model + " " + device.SystemName + " " + device.SystemVersion + Environment.NewLine);
			string zip = ResultsHistoryManager.QuarterMileResultsExportFilePath;
			if (this.ClearExportDirectory())
			{
				CompressFiles(new[] { ResultsHistoryManager.PerformanceResultsFilePath, ResultsHistoryManager.PerformanceResultsUnprocessedFilePath,
					ResultsHistoryManager.AppInformationFilePath, ResultsHistoryManager.DeviceInformationFilePath,
					TroubleCodeAndSensorDataManager.TroubleCodeSensorFileModelPath, ApplicationDataEventManager.ApplicationDataEventsFilePath },
					ResultsHistoryManager.PerformanceResultsDirectoryPath, zip);
			}
			new Foundation.NSObject().BeginInvokeOnMainThread(() => onExported(this, zip));
		}

		/// <summary>
		/// Empties the export folder (making it when missing); false when it cannot be.
		/// </summary>
		public bool ClearExportDirectory()
		{
			try
			{
				string folder = ResultsHistoryManager.PerformanceResultsExportDirectoryPath;
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
				Directory.CreateDirectory(folder);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Zips the files that exist, each under its path from the base folder (one outside it under its name), into zipPath (replacing it); false
		/// when the zip cannot be written.
		/// </summary>
		public static bool CompressFiles(string[] files, string baseDirectory, string zipPath)
		{
			try
			{
				File.Delete(zipPath);
				using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
				{
					foreach (string file in files.Where(File.Exists))
					{
						string name = Path.GetRelativePath(baseDirectory, file);
						archive.CreateEntryFromFile(file, name.StartsWith("..", StringComparison.Ordinal) ? Path.GetFileName(file) : name.Replace('\\', '/'));
					}
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}
	}
}

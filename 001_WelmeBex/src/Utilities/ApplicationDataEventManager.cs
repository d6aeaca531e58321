using System;
using System.Globalization;
using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// What happened to a data file of the app.
	/// </summary>
	public enum ApplicationDataEventType
	{
		/// <summary>
		/// The file was made.
		/// </summary>
		CreateFile
	}

	/// <summary>
	/// The log of what happens to the app's data files (ApplicationDataEvents.csv of the app data): a line an event,
	/// with its time, kind and file.
	/// </summary>
	public sealed class ApplicationDataEventManager
	{
		private readonly object sync = new object();

		/// <summary>
		/// The log's file.
		/// </summary>
		public static string ApplicationDataEventsFilePath
		{
			get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "ApplicationDataEvents.csv"); }
		}

		/// <summary>
		/// Adds an event (an <see cref="ApplicationDataEventType"/>) of the named file.
		/// </summary>
		public void Log(int eventType, string fileName)
		{
			lock (this.sync)
			{
				Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
				File.AppendAllLines(ApplicationDataEventsFilePath, new[] { string.Join(",", DateTime.Now.ToString("o", CultureInfo.InvariantCulture), ((ApplicationDataEventType)eventType).ToString(), fileName) });
			}
		}
	}

	/// <summary>
	/// The trouble codes and sensor data of the vehicle, as an export carries them.
	/// </summary>
	public static class TroubleCodeAndSensorDataManager
	{
		/// <summary>
		/// The file of the trouble codes and sensor data (an export carries it when it exists).
		/// </summary>
		public static string TroubleCodeSensorFileModelPath
		{
			get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "TroubleCodeSensorModel.xml"); }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// What started a trip.
	/// </summary>
	enum TripStartVariable
	{
		/// <summary>
		/// The app, by its settings (e.g. when graphing starts).
		/// </summary>
		AppSetting
	}

	/// <summary>
	/// What stopped a trip.
	/// </summary>
	enum TripStopVariable
	{
		/// <summary>
		/// The app, by its settings (e.g. when graphing stops).
		/// </summary>
		AppSetting
	}

	/// <summary>
	/// A trip: runs from its start to its stop, and logs both (with the time and the cause) in
	/// Documents/Trips.log.
	/// </summary>
	class Trip
	{
		readonly List<string> log = new List<string>();

		/// <summary>
		/// Whether the trip is running.
		/// </summary>
		internal bool Enabled { get; private set; }

		/// <summary>
		/// The trip log file.
		/// </summary>
		internal static string LogPath
		{
			get { return Path.Combine(ApplicationPaths.ApplicationDataPath, "Trips.log"); }
		}

		/// <summary>
		/// Starts the trip.
		/// </summary>
		internal void StartTrip(TripStartVariable cause)
		{
			this.Enabled = true;
			this.log.Add(DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " started (" + cause + ")");
		}

		/// <summary>
		/// Stops the trip.
		/// </summary>
		internal void StopTrip(TripStopVariable cause)
		{
			this.Enabled = false;
			this.log.Add(DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " stopped (" + cause + ")");
		}

		/// <summary>
		/// Adds what the trip recorded since the last close to the log file.
		/// </summary>
		internal void CloseLog()
		{
			if (this.log.Count == 0)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
			File.AppendAllLines(LogPath, this.log);
			this.log.Clear();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.TripManagement;
using WelmeBex.Utilities.VehicleManagement;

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
	/// Documents/Trips.log. When it stops, it is added to the trips of the vehicle last connected to, from
	/// the position at its start (else the first one reported while it runs) to the position at its stop.
	/// </summary>
	class Trip
	{
		readonly List<string> log = new List<string>();
		Location startLocation;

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
			this.startLocation = LocationManager.Instance.LastLocation;
			LocationManager.Instance.LocationChanged += this.handleLocationChanged;
			this.log.Add(DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " started (" + cause + ")");
		}

		/// <summary>
		/// Stops the trip.
		/// </summary>
		internal void StopTrip(TripStopVariable cause)
		{
			this.Enabled = false;
			LocationManager.Instance.LocationChanged -= this.handleLocationChanged;
			DateTime now = DateTime.Now;
			this.log.Add(now.ToString("s", CultureInfo.InvariantCulture) + " stopped (" + cause + ")");
			Vehicle vehicle = Vehicle.LoadLastActiveVehicleFromDB();
			if (!string.IsNullOrEmpty(vehicle.Name))
			{
				TripLogManager.Shared.AddTrip(vehicle.Name, new WelmeBex.Utilities.TripManagement.Trip
				{
					DateString = now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
					StartLocation = this.startLocation ?? new Location(),
					EndLocation = LocationManager.Instance.LastLocation ?? new Location()
				});
			}
		}

		void handleLocationChanged(object sender, LocationEventArgs e)
		{
			if (this.startLocation == null)
			{
				this.startLocation = e.Location;
			}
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

// Stand-in of iOS's CoreLocation.CLLocationManager (host): location services are on only when positions are fed, by a test (CLLocationManager.Feed) or by the file ~/.welmebex-ios/Locations.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Foundation;

namespace CoreLocation
{
	/// <summary>
	/// Location services. The host has a position only when one is fed: each line "latitude,longitude" of
	/// ~/.welmebex-ios/Locations.txt, one a second from the first start of updates, or each position a test feeds.
	/// While positions are fed, services are on and the app is allowed to use them while in use (as if the user
	/// allowed it); else they are off and permission stays undetermined.
	/// </summary>
	public class CLLocationManager : NSObject
	{
		static readonly List<CLLocationManager> updating = new List<CLLocationManager>();
		static bool fed;
		static bool fileRead;

		static string FeedFile
		{
			get { return Path.Combine(HomeFolder.Root, "Locations.txt"); }
		}

		/// <summary>
		/// Whether location services are on: while positions are fed.
		/// </summary>
		public static bool LocationServicesEnabled
		{
			get { return fed || File.Exists(FeedFile); }
		}

		/// <summary>
		/// The app's permission: while in use when services are on, else not asked for.
		/// </summary>
		public static CLAuthorizationStatus Status
		{
			get { return LocationServicesEnabled ? CLAuthorizationStatus.AuthorizedWhenInUse : CLAuthorizationStatus.NotDetermined; }
		}

		/// <summary>
		/// Raised on the main thread with each new position while updates run.
		/// </summary>
		public event EventHandler<CLLocationsUpdatedEventArgs> LocationsUpdated;

		/// <summary>
		/// Asks for permission while the app is in use (granted while positions are fed).
		/// </summary>
		public void RequestWhenInUseAuthorization()
		{
		}

		/// <summary>
		/// Starts updates: each position fed from now on reaches LocationsUpdated. The first start reads the file.
		/// </summary>
		public void StartUpdatingLocation()
		{
			lock (updating)
			{
				if (!updating.Contains(this))
				{
					updating.Add(this);
				}
				if (fileRead || !File.Exists(FeedFile))
				{
					return;
				}
				fileRead = true;
			}
			string[] lines = File.ReadAllLines(FeedFile).Where(l => l.Trim().Length > 0).ToArray();
			new Thread(() =>
			{
				foreach (string line in lines)
				{
					string[] parts = line.Split(',');
					Feed(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
					Thread.Sleep(1000);
				}
			}) { IsBackground = true, Name = "Location feed" }.Start();
		}

		/// <summary>
		/// Stops updates.
		/// </summary>
		public void StopUpdatingLocation()
		{
			lock (updating)
			{
				updating.Remove(this);
			}
		}

		/// <summary>
		/// Feeds a position: services are on from now, and the managers whose updates run get it.
		/// </summary>
		public static void Feed(double latitude, double longitude)
		{
			CLLocation location = new CLLocation(latitude, longitude);
			CLLocationManager[] managers;
			lock (updating)
			{
				fed = true;
				managers = updating.ToArray();
			}
			foreach (CLLocationManager manager in managers)
			{
				manager.BeginInvokeOnMainThread(() => manager.LocationsUpdated?.Invoke(manager, new CLLocationsUpdatedEventArgs(new[] { location })));
			}
		}
	}

	/// <summary>
	/// New positions, the latest last.
	/// </summary>
	public class CLLocationsUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the positions.
		/// </summary>
		public CLLocationsUpdatedEventArgs(CLLocation[] locations)
		{
			Locations = locations;
		}

		/// <summary>
		/// The positions.
		/// </summary>
		public CLLocation[] Locations { get; private set; }
	}
}

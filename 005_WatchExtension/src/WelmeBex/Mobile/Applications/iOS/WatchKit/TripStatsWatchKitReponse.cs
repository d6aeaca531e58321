/*
 * Response that summarises a trip. It holds start and end times and coordinates, average speed,
 * distance, fuel consumed and fuel economy, and the vehicle name. It also holds IsAvailable, which
 * tells whether the figures hold data.
 */
using System;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class TripStatsWatchKitReponse : WatchKitResponse
	{
		public DateTime StartTime { get; private set; }

		public DateTime EndTime { get; private set; }

		public double AverageSpeed { get; private set; }

		public double Distance { get; private set; }

		public double FuelConsumed { get; private set; }

		public double FuelEconomy { get; private set; }

		public double StartLatitude { get; private set; }

		public double StartLongitude { get; private set; }

		public double EndLatitude { get; private set; }

		public double EndLongitude { get; private set; }

		/// <summary>
		/// Units are plain text stored beside their figures; the numeric properties carry no unit
		/// themselves.
		/// </summary>
		public string SpeedUnits { get; private set; }

		public string DistanceUnits { get; private set; }

		public string FuelUnits { get; private set; }

		public string FuelEconomyUnits { get; private set; }

		public string VehicleName { get; private set; }

		public bool IsAvailable { get; private set; }
	}
}

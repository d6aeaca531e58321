/*
 * Phone reply about the last parked place: time, coordinates and vehicle name, plus IsAvailable,
 * which tells whether these hold data.
 */
using System;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class LastParkedWatchKitResponse : WatchKitResponse
	{
		public DateTime Time { get; private set; }

		public double Latitude { get; private set; }

		public double Longitude { get; private set; }

		public string VehicleName { get; private set; }

		public bool IsAvailable { get; private set; }
	}
}

/*
 * Response on vehicle state: the MIL flag, the count of stored codes, fuel level percentage and
 * hybrid battery remaining, with vehicle name, time and an availability flag.
 */
using System;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class VehicleHealthWatchKitResponse : WatchKitResponse
	{
		public bool IsAvailable { get; private set; }

		public string VehicleName { get; private set; }

		public DateTime Time { get; private set; }

		public bool IsMILOn { get; private set; }

		public int NumberOfStoredCodes { get; private set; }

		public double FuelLevelPercentage { get; private set; }

		public double HybridBatteryRemaining { get; private set; }
	}
}

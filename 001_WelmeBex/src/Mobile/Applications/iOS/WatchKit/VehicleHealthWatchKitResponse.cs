/*
 * Replies to a watch request with a vehicle's health: whether data is available, the vehicle's
 * name, a time, whether the MIL is on, the count of stored codes, the fuel level and the hybrid
 * battery remaining. The constructor stores only the request code, so every value starts at its
 * default and can change only through the private setters. Unlike the trip and parking responses,
 * GetResponse sends every key even when IsAvailable is false.
 */
using Foundation;
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class VehicleHealthWatchKitResponse : WatchKitResponse
    {
        bool isAvailable;
        string vehicleName;
        bool isMILOn;
        /// <summary>
        /// An int, which GetResponse converts to double before sending.
        /// </summary>
        int numberOfStoredCodes;
        double fuelLevelPercentage;
        double hybridBatteryRemaining;

        public bool IsAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { isAvailable = value; }
        }

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vehicleName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { vehicleName = value; }
        }

        /// <summary>
        /// Unset, this is DateTime's default, and that default is still sent as round-trip text.
        /// </summary>
        public DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public bool IsMILOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isMILOn; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { isMILOn = value; }
        }

        public int NumberOfStoredCodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return numberOfStoredCodes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { numberOfStoredCodes = value; }
        }

        public double FuelLevelPercentage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fuelLevelPercentage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fuelLevelPercentage = value; }
        }

        public double HybridBatteryRemaining
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hybridBatteryRemaining; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { hybridBatteryRemaining = value; }
        }

        /// <summary>
        /// The response to the request with the code; nothing is set on it (it is not available).
        /// </summary>
        public VehicleHealthWatchKitResponse(WatchRequestCode requestCode) : base(requestCode)
        {
        }

        /// <summary>
        /// The reply: every value under its property's name.
        /// </summary>
        public override NSDictionary<NSString, NSObject> GetResponse()
        {
            // The cast to double matters: a boxed int matches none of Reply's typed branches and
            // would reach the string cast there, which throws. The booleans become NSNumbers and
            // the time becomes round-trip text.
            return Reply("IsAvailable", IsAvailable, "VehicleName", VehicleName, "Time", Time, "IsMILOn", IsMILOn,
                "NumberOfStoredCodes", (double)NumberOfStoredCodes, "FuelLevelPercentage", FuelLevelPercentage, "HybridBatteryRemaining", HybridBatteryRemaining);
        }
    }
}

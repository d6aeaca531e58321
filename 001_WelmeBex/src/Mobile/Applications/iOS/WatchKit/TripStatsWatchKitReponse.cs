/*
 * Carries the stats of a vehicle's last trip, or that none is known. The full constructor takes
 * the raw trip, namely its times, distance and fuel with their units, and from them derives the
 * average speed, the fuel economy and their unit labels, then marks the response available.
 * GetResponse sends only the raw values, and Parse feeds them back through the same constructor,
 * so the derived values are recomputed on the receiving side instead of travelling in the reply.
 */
using Foundation;
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class TripStatsWatchKitReponse : WatchKitResponse
    {
        /// <summary>
        /// Distance divided by the trip's hours; 0 when the end time is not after the start time.
        /// </summary>
        double averageSpeed;
        double distance;
        double fuelConsumed;
        /// <summary>
        /// Distance per unit of fuel; 0 when no fuel, or a negative amount, was recorded.
        /// </summary>
        double fuelEconomy;
        double startLatitude;
        double startLongitude;
        double endLatitude;
        double endLongitude;
        /// <summary>
        /// Always derived as distanceUnits plus "/h", never passed in.
        /// </summary>
        string speedUnits;
        string distanceUnits;
        string fuelUnits;
        /// <summary>
        /// Always derived from the distance and fuel units, never passed in.
        /// </summary>
        string fuelEconomyUnits;
        string vehicleName;
        /// <summary>
        /// False only for the no-trip constructor; GetResponse and Parse branch on it.
        /// </summary>
        bool isAvailable;

        public DateTime StartTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public DateTime EndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public double AverageSpeed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return averageSpeed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { averageSpeed = value; }
        }

        public double Distance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return distance; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { distance = value; }
        }

        public double FuelConsumed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fuelConsumed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fuelConsumed = value; }
        }

        public double FuelEconomy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fuelEconomy; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fuelEconomy = value; }
        }

        public double StartLatitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return startLatitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { startLatitude = value; }
        }

        public double StartLongitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return startLongitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { startLongitude = value; }
        }

        public double EndLatitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return endLatitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { endLatitude = value; }
        }

        public double EndLongitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return endLongitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { endLongitude = value; }
        }

        public string SpeedUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return speedUnits; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { speedUnits = value; }
        }

        public string DistanceUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return distanceUnits; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { distanceUnits = value; }
        }

        public string FuelUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fuelUnits; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fuelUnits = value; }
        }

        public string FuelEconomyUnits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fuelEconomyUnits; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fuelEconomyUnits = value; }
        }

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vehicleName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { vehicleName = value; }
        }

        public bool IsAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { isAvailable = value; }
        }

        /// <summary>
        /// The trip of the vehicle of that name between the times: its distance and the fuel used, in their units;
        /// the average speed is the distance an hour, the economy the distance a unit of fuel (0 without fuel).
        /// </summary>
        public TripStatsWatchKitReponse(string vehicleName, DateTime startTime, DateTime endTime, double distance, string distanceUnits, double fuelConsumed, string fuelUnits)
            : base(WatchRequestCode.GetLastTripStats)
        {
            VehicleName = vehicleName;
            StartTime = startTime;
            EndTime = endTime;
            Distance = distance;
            DistanceUnits = distanceUnits;
            FuelConsumed = fuelConsumed;
            FuelUnits = fuelUnits;
            // Example: 120 distance units from 10:00 to 12:00 is 2 hours, giving 60. An end equal
            // to or before the start gives 0, so there is no division by a zero or negative span.
            AverageSpeed = endTime > startTime ? distance / (endTime - startTime).TotalHours : 0;
            // Example: "km" becomes "km/h"; the label follows whatever distance unit is given.
            SpeedUnits = distanceUnits + "/h";
            // Example: 300 distance units over 25 units of fuel gives 12. Zero fuel gives 0
            // instead of a division by zero.
            FuelEconomy = fuelConsumed > 0 ? distance / fuelConsumed : 0;
            // Example: "km" and "L" give "km/L".
            FuelEconomyUnits = distanceUnits + "/" + fuelUnits;
            IsAvailable = true;
        }

        /// <summary>
        /// No trip is known.
        /// </summary>
        public TripStatsWatchKitReponse() : base(WatchRequestCode.GetLastTripStats)
        {
        }

        /// <summary>
        /// The reply: IsAvailable and, when it is true, the vehicle's name, the times, the distance and the fuel with
        /// their units.
        /// </summary>
        public override NSDictionary<NSString, NSObject> GetResponse()
        {
            // Only the flag is sent when no trip is known, matching the early return in Parse.
            if (!IsAvailable)
                return Reply("IsAvailable", false);
            // The derived speed and economy with their units are left out because Parse rebuilds
            // them through the constructor; the times go as round-trip text.
            return Reply("IsAvailable", true, "VehicleName", VehicleName, "StartTime", StartTime, "EndTime", EndTime,
                "Distance", Distance, "DistanceUnits", DistanceUnits, "FuelConsumed", FuelConsumed, "FuelUnits", FuelUnits);
        }

        /// <summary>
        /// The response that the phone's reply gives.
        /// </summary>
        public static TripStatsWatchKitReponse Parse(NSDictionary<NSString, NSObject> replyInfo)
        {
            // Checking the flag first means an unavailable reply, which holds no other keys, is
            // never parsed further.
            if (!TextIn(replyInfo, "IsAvailable").ToBool())
                return new TripStatsWatchKitReponse();
            // Arguments follow the constructor's order, not the key order of the reply. A missing
            // number or time key makes the parse throw, since TextIn gives null.
            return new TripStatsWatchKitReponse(TextIn(replyInfo, "VehicleName"), TimeIn(replyInfo, "StartTime"), TimeIn(replyInfo, "EndTime"),
                NumberIn(replyInfo, "Distance"), TextIn(replyInfo, "DistanceUnits"), NumberIn(replyInfo, "FuelConsumed"), TextIn(replyInfo, "FuelUnits"));
        }
    }
}

using Foundation;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Context;
using WelmeBex.Utilities.VehicleManagement;
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class TripStatsWatchKitReponse : WatchKitResponse
    {
        /// <summary>
        /// Stats for one trip, sent to the watch. Each number has a units string next to it,
        /// because the values are stored in the units the user picked.
        /// </summary>
        double averageSpeed;
        double distance;
        double fuelConsumed;
        double fuelEconomy;
        double startLatitude;
        double startLongitude;
        double endLatitude;
        double endLongitude;
        /// <summary>
        /// Keep each units string paired with its value. For example, Distance 12.5 with
        /// DistanceUnits "mi" and Distance 12.5 with "km" describe different trips.
        /// </summary>
        string speedUnits;
        string distanceUnits;
        string fuelUnits;
        string fuelEconomyUnits;
        string vehicleName;
        /// <summary>
        /// When false, the numbers and times are defaults, not a real trip, and should not be
        /// shown.
        /// </summary>
        bool isAvailable;

        /// <summary>
        /// An unset StartTime or EndTime is DateTime.MinValue. The trip length is EndTime minus
        /// StartTime only when IsAvailable is true.
        /// </summary>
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

        /// <summary>
        /// The start and end points are 0 when they are unset, which is the same as a real position
        /// at 0,0.
        /// </summary>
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
    }
}

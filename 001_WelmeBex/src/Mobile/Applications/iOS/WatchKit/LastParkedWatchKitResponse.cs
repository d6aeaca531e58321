using Foundation;
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class LastParkedWatchKitResponse : WatchKitResponse
    {
        /// <summary>
        /// Last parked position for the watch. When IsAvailable is false, the other fields keep
        /// their defaults.
        /// </summary>
        double latitude;
        double longitude;
        string vehicleName;
        bool isAvailable;

        /// <summary>
        /// An unset Time is DateTime.MinValue, and an unset Latitude or Longitude is 0, which is a
        /// real place on the map.
        /// </summary>
        public DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public double Latitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return latitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { latitude = value; }
        }

        public double Longitude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return longitude; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { longitude = value; }
        }

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return vehicleName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { vehicleName = value; }
        }

        /// <summary>
        /// Check this before using the coordinates, because 0,0 cannot be told apart from "no
        /// data".
        /// </summary>
        public bool IsAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { isAvailable = value; }
        }
    }
}

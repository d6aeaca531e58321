/*
 * Carries where and when a named vehicle was last parked, or that no place is known. The
 * four-argument constructor marks the response available; the empty one leaves IsAvailable false
 * and the other values at their defaults. GetResponse turns it into a reply dictionary through the
 * base Reply helper, and Parse rebuilds a response from such a reply. Both therefore rely on the
 * same key texts, which must change together.
 */
using Foundation;
using System;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class LastParkedWatchKitResponse : WatchKitResponse
    {
        double latitude;
        double longitude;
        string vehicleName;
        /// <summary>
        /// Stays false unless the full constructor runs, and decides whether the reply carries
        /// anything besides the flag.
        /// </summary>
        bool isAvailable;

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

        public bool IsAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isAvailable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { isAvailable = value; }
        }

        /// <summary>
        /// The vehicle of that name was last parked at the place, at the time.
        /// </summary>
        public LastParkedWatchKitResponse(DateTime time, double latitude, double longitude, string vehicleName)
            : base(WatchRequestCode.GetLastParkedInformation)
        {
            Time = time;
            Latitude = latitude;
            Longitude = longitude;
            VehicleName = vehicleName;
            // Only this constructor sets the flag, so a response with data can't be built without
            // marking it available.
            IsAvailable = true;
        }

        /// <summary>
        /// No parked place is known.
        /// </summary>
        public LastParkedWatchKitResponse() : base(WatchRequestCode.GetLastParkedInformation)
        {
        }

        /// <summary>
        /// The reply: IsAvailable and, when it is true, Time, Latitude, Longitude and VehicleName.
        /// </summary>
        public override NSDictionary<NSString, NSObject> GetResponse()
        {
            // An unavailable response sends just the flag, which is why Parse checks it before
            // reading any other key.
            if (!IsAvailable)
                return Reply("IsAvailable", false);
            // Time goes out as round-trip text and the coordinates as numbers; TimeIn and NumberIn
            // read them back in those forms.
            return Reply("IsAvailable", true, "Time", Time, "Latitude", Latitude, "Longitude", Longitude, "VehicleName", VehicleName);
        }

        /// <summary>
        /// The response that the phone's reply gives.
        /// </summary>
        public static LastParkedWatchKitResponse Parse(NSDictionary<NSString, NSObject> replyInfo)
        {
            // Reading the flag first keeps the parse away from keys that an unavailable reply does
            // not contain.
            if (!TextIn(replyInfo, "IsAvailable").ToBool())
                return new LastParkedWatchKitResponse();
            // If any of these keys were absent, TextIn would give null and the number or time
            // parse would throw.
            return new LastParkedWatchKitResponse(TimeIn(replyInfo, "Time"), NumberIn(replyInfo, "Latitude"), NumberIn(replyInfo, "Longitude"), TextIn(replyInfo, "VehicleName"));
        }
    }
}

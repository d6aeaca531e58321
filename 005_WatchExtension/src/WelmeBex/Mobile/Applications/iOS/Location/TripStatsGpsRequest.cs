using System;
using Foundation;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace WelmeBex.Mobile.Applications.iOS.Location
{
    /// <summary>
    /// The watch's request for the vehicle's last trip; the phone's reply is handed to the callback as trip stats.
    /// </summary>
    public class TripStatsGpsRequest : WatchKitRequest
    {
        readonly Action<TripStatsWatchKitReponse> callback;

        /// <summary>
        /// The request whose reply goes to the callback.
        /// </summary>
        public TripStatsGpsRequest(Action<TripStatsWatchKitReponse> callback) : base(WatchRequestCode.GetLastTripStats)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Hands the phone's reply to the callback.
        /// </summary>
        public void HandleResponse(NSDictionary<NSString, NSObject> replyInfo)
        {
            callback(TripStatsWatchKitReponse.Parse(replyInfo));
        }
    }
}

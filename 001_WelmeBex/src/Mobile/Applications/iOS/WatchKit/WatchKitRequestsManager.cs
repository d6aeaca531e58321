namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    #region Using Directives


    using Foundation;
    using System;
    using System.Globalization;
    using System.Linq;
    using WelmeBex.Utilities;
    using WelmeBex.Utilities.TripManagement;
    using WelmeBex.Utilities.VehicleManagement;
    using static WatchKitMessageKeys;

    #endregion

    /// <summary>
    /// The phone's answers to the watch's screens: where the vehicle was last parked (its newest recorded trip), its
    /// trip meters, the parking meter, and its health (the trouble codes read from it now).
    /// </summary>
    internal static class WatchKitRequestsManager {

        /// <summary>
        /// How long the parking meter runs once set: the 20 minutes after which the watch reminds the user.
        /// </summary>
        private static readonly TimeSpan parkingMeterPeriod = TimeSpan.FromMinutes(20);

        /// <summary>
        /// The reply to the watch's request: GetLastParkedInformation, GetLastTripStats, or a SendMessage of the
        /// vehicle health or the parking meter (an empty reply to another message).
        /// </summary>
        internal static NSDictionary<NSString, NSObject> Answer(WatchRequestCode command, NSDictionary<NSString, NSObject> message) {
            Vehicle vehicle = Vehicle.LoadLastActiveVehicleFromDB();
            switch (command) {
                case WatchRequestCode.GetLastParkedInformation:
                    TripLog trips = string.IsNullOrEmpty(vehicle.Name) ? null : TripLogManager.Shared.QueryTripLog(vehicle.Name, 1, 1);
                    if (trips == null)
                        return new LastParkedWatchKitResponse().GetResponse();
                    Trip trip = trips.TripStatistics[0];
                    return new LastParkedWatchKitResponse(DateTime.Parse(trip.DateString, CultureInfo.InvariantCulture), trip.EndLocation.Latitude, trip.EndLocation.Longitude, vehicle.Name).GetResponse();

                case WatchRequestCode.GetLastTripStats:
                    // The trip meters count while the phone polls the live values (its Trip Meter screen); the Trip
                    // Time meter counts minutes while the engine turns.
                    vehicle.UpdateTripMeters();
                    TripMeter time = vehicle.AvailableLoggableItems.OfType<TripMeter>().FirstOrDefault(m => m.Name == "Trip Time");
                    if (string.IsNullOrEmpty(vehicle.Name) || time == null || time.Total <= 0)
                        return new TripStatsWatchKitReponse().GetResponse();
                    DateTime end = DateTime.Now;
                    return new TripStatsWatchKitReponse(vehicle.Name, end.AddMinutes(-time.Total), end, vehicle.TripMeter.Total, vehicle.TripMeter.Units, vehicle.BarrelMeter.Total, vehicle.BarrelMeter.Units).GetResponse();
            }

            string kind = message[kWatchKitMessageMessage]?.ToString();
            if (kind == kMessageVehicleHealth)
                return WatchKitOBDCommunicator.ReadVehicleHealth(vehicle);
            if (kind == kMessageSpoofOBDII && message[kWatchKitMessageSpoofType]?.ToString() == kSpoofTypeParkingMeter) {
                // FILLPARKINGMETER (the meter stands) and RESETPARKINGMETER (it runs) both run it for the period
                // from now. The watch is told the minute of the hour it runs out, in seconds from the hour's start.
                DateTime now = DateTime.Now;
                DateTime hour = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
                return WatchKitResponse.Reply(kWatchKitMessageStatus, "OK", kWatchKitMessageMessage, kMessageParkingMeterInitial,
                    kWatchKitMessageParkingMeterIsActive, Math.Floor((now + parkingMeterPeriod - hour).TotalMinutes) * 60);
            }
            return new NSDictionary<NSString, NSObject>();
        }
    }
}

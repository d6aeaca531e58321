namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    #region Using Directives


    using System;
    using System.Linq;
    using Foundation;
    using WelmeBex.Mobile.BusinessObjects.DTC;
    using WelmeBex.Utilities.VehicleManagement;
    using static WatchKitMessageKeys;
    using WelmeBex.OBD2;
    #endregion  Using Directives

    /// <summary>
    /// Reads from the vehicle, through the scan tool, what the watch asks for.
    /// </summary>
    internal static class WatchKitOBDCommunicator {

        /// <summary>
        /// The reply to the watch's vehicle health message: the trouble codes read from the vehicle now (confirmed,
        /// pending and permanent, each once at its highest level), archived; or why they could not be read.
        /// </summary>
        internal static NSDictionary<NSString, NSObject> ReadVehicleHealth(Vehicle vehicle) {
            TroubleCodeGroup codes = ScanToolFactory.ScanTool.ReadTroubleCodes(ReadCodeOptions.Default);
            if (codes == null)
                return WatchKitResponse.Reply(kWatchKitMessageStatus, "Error", kWatchKitMessageMessage, kMessageVehicleHealth, kWatchKitMessageVehicleHealthSuccess, false,
                    kWatchKitMessageError, true, kWatchKitMessageErrorMessage, "The vehicle is not connected, or did not answer.");

            DTCModule module = new DTCModule(vehicle.Name, DateTime.Now, codes.GetAllExistingCodes().GroupBy(c => c.Code)
                .Select(g => new DTCSummary(g.Key, g.Max(c => c.WarningLightIlluminates ? 2 : c.Type == TroubleCodeType.Confirmed ? 1 : 0))));
            return WatchKitResponse.Reply(kWatchKitMessageStatus, "OK", kWatchKitMessageMessage, kMessageVehicleHealth, kWatchKitMessageVehicleHealthSuccess, true,
                kWatchKitMessageDTCResults, DTCModule.Archive(new[] { module }));
        }
    }
}

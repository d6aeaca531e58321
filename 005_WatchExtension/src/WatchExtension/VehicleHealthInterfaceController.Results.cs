using Foundation;
using WelmeBex.Mobile.BusinessObjects.DTC;

namespace WatchExtension
{
    partial class VehicleHealthInterfaceController
    {
        /// <summary>
        /// The loading animation's image shown next (0 to 5).
        /// </summary>
        int loadingImageCount;

        /// <summary>
        /// The phone's reply that pollVehicleHealth reads; nothing keeps one here, as nothing calls it
        /// (each reply comes to HandleParentResponse).
        /// </summary>
        NSDictionary<NSString, NSObject> replyInfo;

        /// <summary>
        /// The trouble codes the phone read; null until a reply brings them.
        /// </summary>
        DTCResults DTCResults { get; set; }

        /// <summary>
        /// The message asking the phone for the vehicle's health.
        /// </summary>
        NSDictionary<NSString, NSObject> VehicleHealthDictionary
        {
            get { return new NSDictionary<NSString, NSObject>(new NSString(kWatchKitMessageMessage), new NSString(kMessageVehicleHealth)); }
        }
    }
}

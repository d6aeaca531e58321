/*
 * Displays one vehicle's diagnostic result passed as the push context: the vehicle name, its time
 * in the "f" format, and the trouble codes joined by commas, or "No trouble codes" when there are
 * none.
 */
using System.Linq;
using Foundation;
using WatchKit;
using WelmeBex.Mobile.BusinessObjects.DTC;

namespace WatchExtension
{
    partial class VehicleHealthPageInterfaceController : WKInterfaceController
    {
        public override void Awake(NSObject context)
        {
            base.Awake(context);
            HandleParentResponse(context as NSDictionary);
        }

        private void HandleParentResponse(NSDictionary replyInfo)
        {
            // Only the presence of the VehicleHealthResult key is checked, not its value; without
            // it the labels keep their current text.
            var success = replyInfo["VehicleHealthResult"];

            if(success != null)
            {
                var dtcResult = replyInfo["DTCResults"] as NSData;
                var dtc = new DTCResults(UnArchive(dtcResult));

                // The codes are shown the most serious first.
                vehicleNameLabel.SetText(dtc.VehicleName);
                timeLabel.SetText(dtc.Time.ToString("f"));
                valueNameLabel.SetText(dtc.DTCSummaries.Length == 0 ? "No trouble codes" : string.Join(", ", dtc.DTCSummaries.OrderByDescending(d => d.Level).Select(d => d.Code)));
            }
        }

        /// <summary>
        /// The text of the data the phone archived.
        /// </summary>
        NSString UnArchive(NSData data)
        {
            // Decodes the bytes as UTF-8 into the NSString that DTCResults is built from.
            return NSString.FromData(data, NSStringEncoding.UTF8);
        }
    }
}

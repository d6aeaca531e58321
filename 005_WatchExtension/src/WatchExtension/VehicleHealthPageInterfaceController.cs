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
        }

        private void HandleParentResponse(NSDictionary replyInfo)
        {
            // Any non-null value counts as success, whatever it contains.
            var success = replyInfo["VehicleHealthResult"];

            if(success != null)
            {
                var dtcResult = replyInfo["DTCResults"] as NSData;
                // The decoded results stay local to this method.
                var dtc = new DTCResults(UnArchive(dtcResult));
            }
        }
    }
}

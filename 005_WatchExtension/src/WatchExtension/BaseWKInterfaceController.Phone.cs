global using static WelmeBex.Mobile.Applications.iOS.WatchKit.WatchKitMessageKeys;
using System.Diagnostics;
using Foundation;
using WatchKit;
using WelmeBex.Mobile.Applications.iOS.Location;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using WelmeBex.Mobile.BusinessObjects.DTC;

namespace WatchExtension
{
    /// <summary>
    /// What the watch's screens send to the phone and do with its replies. The message keys
    /// (WatchKitMessageKeys) are known by their names in every file of the extension.
    /// </summary>
    public abstract partial class BaseWKInterfaceController
    {
        /// <summary>
        /// The phone's reply to a command sent; a screen reads from it what it asked for.
        /// </summary>
        protected virtual void HandleParentResponse(NSDictionary<NSString, NSObject> replyInfo)
        {
        }

        /// <summary>
        /// The phone could not be asked (it is not reachable): the screen keeps what it shows.
        /// </summary>
        protected virtual void HandleError(NSError error)
        {
            Trace.WriteLine("The phone did not answer: " + error.LocalizedDescription);
        }

        /// <summary>
        /// Sends the request to the phone; the request hands the reply to its own handler.
        /// </summary>
        protected void SendGpsRequest(TripStatsGpsRequest request)
        {
            WatchSessionManager.Instance.Session.SendMessage(request.CommandDictionary, request.HandleResponse, HandleError);
        }

        /// <summary>
        /// Shows the named controller on top of this one with the context, to which the modules' trouble codes
        /// are added as the phone's reply holds them: as read, and archived.
        /// </summary>
        protected void PushController(string name, NSMutableDictionary<NSString, NSObject> context, DTCModule[] modules)
        {
            context[new NSString(kWatchKitMessageVehicleHealthSuccess)] = NSNumber.FromBoolean(true);
            context[new NSString(kWatchKitMessageDTCResults)] = DTCModule.Archive(modules);
            PushController(name, context);
        }

        /// <summary>
        /// The text of the data the phone archived.
        /// </summary>
        protected NSString UnArchive(NSData data)
        {
            return NSString.FromData(data, NSStringEncoding.UTF8);
        }
    }
}

using Foundation;
using UIKit;
using WatchKit;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using WelmeBex.Mobile.BusinessObjects.DTC;

namespace WatchExtension
{
    public abstract partial class BaseWKInterfaceController : WKInterfaceController
    {
        protected void SendCommandToParent(WatchKitRequest commandRequest)
        {
            // The phone's reply goes to HandleParentResponse, where each subclass reads its keys
            // directly from replyInfo; an error to HandleError.
            WatchSessionManager.Instance.Session.SendMessage(commandRequest.CommandDictionary, HandleParentResponse, HandleError);
        }
    }
}

using Foundation;
using UIKit;
using WatchKit;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using WelmeBex.Mobile.eCall.Applications.vCard.Main.Models;
using WelmeBex.Mobile.Applications.iOS.NSConversion;
using WelmeBex.Mobile.eCall.Applications.vCard.Main.ControllerHelpers;
using WelmeBex.Mobile.BusinessObjects.Base;
using WelmeBex.Mobile.BusinessObjects.DTC;

namespace WatchExtension
{
    public abstract partial class BaseWKInterfaceController : WKInterfaceController
    {
        protected void SendCommandToParent(WatchKitRequest commandRequest)
        {
            // The reply is handed on whether or not an error came back. Each subclass's
            // HandleParentResponse reads its keys directly from replyInfo.
            WKInterfaceController.OpenParentApplication(commandRequest.CommandDictionary, (replyInfo, error) =>
            {
                HandleParentResponse(replyInfo);
            });
        }
    }
}

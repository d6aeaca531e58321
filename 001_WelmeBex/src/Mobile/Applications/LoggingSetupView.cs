using CoreBluetooth;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBexMobile.Source.Master_Detail_Menu;
using WelmeBex.Mobile.Utilities;
using WelmeBex.Resources;
using WelmeBex.Mobile.Applications.Diagnostics;
using WelmeBex.WebServices;
using WelmeBex.WebServices.iOS;
using WelmeBex.Resources.Images;
using WelmeBex.Mobile.Utilities.Logging;
using WelmeBex.Utilities.OBD2;

#if PLUSID
using PlusID.iOS;
#endif

namespace WelmeBex.Mobile.Applications
{
    public class LoggingSetupView : BaseDialogViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        public override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
        }
       
        void pushRoot(RootElement root)
        {
            if (root != null)
            {
                pushViewController(new BaseDialogViewController(root));
            }
        }

        void pushViewController(UIViewController viewController)
        {
            NavigationController.PushViewController(viewController, true);
        }

        private class MultipleLoggableItemPushableElement : CellStyledStringElement
        {
            public void ApplyResults()
            {
            }

            private void HandleAccessoryTapped()
            {
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }

        }

        private class PushableElement : CellStyledStringElement
        {
            private void HandleAccessoryTapped()
            {
            }
        }
    }
}

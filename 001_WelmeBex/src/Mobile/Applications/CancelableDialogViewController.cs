/*
 * Presents a dialog with a localized Cancel button on the left of its navigation bar. Pressing it
 * marks the dialog canceled, dismisses it and then raises the closing notification, so code
 * listening for the close can read Canceled to tell a cancel from any other close.
 */
using System;

using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications;
using UIKit;
using Foundation;
using CoreGraphics;

namespace WelmeBex.Mobile.Applications
{
    public class CancelableDialogViewController : BaseDialogViewController
    {
        public bool Canceled { get; private set; }

        #region UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // add cancel button
            var cancelButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Cancel", "Cancel"), UIBarButtonItemStyle.Plain, HandleCancelButtonClicked);
            NavigationItem.SetLeftBarButtonItem(cancelButton, false);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        #endregion

        #region Handlers

        void HandleCancelButtonClicked (object sender, EventArgs e)
        {
            // Canceled is set before the dismissal and the notification, so closing handlers
            // already see it as true.
            this.Canceled = true;

            DismissViewController(true, null);

            NotifyViewClosing();
        }

        #endregion
    }
}

/*
 * Puts a localized Cancel button on the left of the navigation bar and a Menu button on the right,
 * like the cancelable dialog but with a menu. The Menu button runs whatever action the owner
 * assigned to MenuClickedAction. Cancel sets Canceled, dismisses the controller and then notifies
 * that the view is closing, so closing handlers can check Canceled.
 */
using System;

using MonoTouch.Dialog;
using UIKit;
using Foundation;
using CoreGraphics;

namespace WelmeBex.Mobile.Applications
{
    public class CancelableMenuDialogViewController : BaseDialogViewController
    {
        public bool Canceled { get; private set; }
        /// <summary>
        /// Write-only from outside: the owner supplies the action, and only the Menu button handler
        /// reads and invokes it.
        /// </summary>
        public Action MenuClickedAction { set; private get; }

        #region UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // add cancel button
            var cancelButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Cancel", "Cancel"), UIBarButtonItemStyle.Plain, HandleCancelButtonClicked);
            NavigationItem.SetLeftBarButtonItem(cancelButton, false);

            var menuButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Menu", "Menu"), UIBarButtonItemStyle.Plain, MenuButton_Clicked);
            NavigationItem.SetRightBarButtonItem(menuButton, false);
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

        void MenuButton_Clicked (object sender, EventArgs e)
        {
            this.MenuClickedAction();
        }

        #region Handlers

        void HandleCancelButtonClicked (object sender, EventArgs e)
        {
            this.Canceled = true;

            DismissViewController(true, null);

            NotifyViewClosing();
        }

        #endregion
    }
}

/*
 * Three dialog controllers stacked by inheritance. The rotation-aware base passes rotation on to
 * BaseDialogViewController. The searchable subclass turns on search with auto-hide when its view
 * loads. The top subclass adds a Done button that dismisses the modally presented controller. It
 * also logs page views: its type name when it appears and null as it disappears.
 */
using System;

using UIKit;
using MonoTouch.Dialog;

using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
    public static partial class TableViewUtilities
    {
        public class SearchableWithDoneRotationAwareDialogViewController : SearchableRotationAwareDialogViewController
        {
            public override void LoadView()
            {
                base.LoadView();

                UIBarButtonItem doneButton = new UIBarButtonItem(UIBarButtonSystemItem.Done);
                doneButton.Clicked += DoneButton_Clicked;

                // Replaces any right bar buttons set by the base classes with Done alone.
                NavigationItem.SetRightBarButtonItems(new UIBarButtonItem[]{ doneButton }, true);
            }

            private void DoneButton_Clicked(object sender, EventArgs e)
            {
                this.DismissModalViewControllerAnimated (true);
            }

            public override void ViewDidAppear(bool animated)
            {
                WelmeBex.Utilities.Logging.Log.LogPageView(GetType().Name, WelmeBex.Utilities.Logging.Log.PageViewCategory);
                base.ViewDidAppear(animated);
            }

            public override void ViewWillDisappear(bool animated)
            {
                // Logging a null page name marks that this screen is no longer shown.
                WelmeBex.Utilities.Logging.Log.LogPageView(null, WelmeBex.Utilities.Logging.Log.PageViewCategory);
                base.ViewWillDisappear(animated);
            }
        }

        public class SearchableRotationAwareDialogViewController : RotationAwareDialogViewController
        {
            public override void LoadView()
            {
                base.LoadView();
                EnableSearch = true;
                AutoHideSearch = true;
            }
        }

        public class RotationAwareDialogViewController : BaseDialogViewController
        {
            public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
            {
                base.DidRotate(fromInterfaceOrientation);
            }
        }
    }
}

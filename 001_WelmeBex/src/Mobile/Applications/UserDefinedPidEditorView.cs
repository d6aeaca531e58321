/*
 * Edit screen for one user-defined PID, shown by the PID list as the root of a navigation
 * controller. Cancel dismisses it, raises ViewClosing and drops the root; Save goes to
 * HandleSavePidClicked. The toolbar's "Test PID" turns the form's UserPid into a one-PID query and
 * presents a live querying view for it.
 */
using System;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications
{
    public partial class UserDefinedPidEditorView : CancelableDialogViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            Title = "Edit User Defined PID";

            setupUserInterface();
        }

        public override void ViewDidAppear(bool animated) {
            base.ViewDidAppear(animated);
        }

        public override void ViewDidDisappear(bool animated) {
            base.ViewDidDisappear(animated);
        }

        void setupUserInterface ()
        {
            // Cancel follows the same order as dismiss: close the editor (the root of the
            // navigation controller presented for it), raise ViewClosing, then drop the root.
            NavigationItem.SetLeftBarButtonItem (
                new UIBarButtonItem (StyledStringElement.CANCEL_TEXT, UIBarButtonItemStyle.Plain, delegate {
                    DismissViewController (true, null);
                    NotifyViewClosing ();
                    SetRootToNull ();
                }), true
            );

            NavigationItem.SetRightBarButtonItem (new UIBarButtonItem (StyledStringElement.SAVE_TEXT, UIBarButtonItemStyle.Plain, HandleSavePidClicked), true);

            SetToolbarItems (new [] { new UIBarButtonItem ("Test PID", UIBarButtonItemStyle.Plain, TestButton_TouchUpInside) }, false);
        }

        /// <summary>
        /// Red for an invalid value, the default element color for a valid one; a null field is
        /// ignored.
        /// </summary>
        void setEntryElementTextColor (UITextField entryTextField, bool isValid)
        {
            if (entryTextField == null)
                return;

            if (isValid) {
                entryTextField.TextColor = StyledStringElement.DefaultTextColor;
            }

            else {
                entryTextField.TextColor = UIColor.Red;
            }
        }

        /// <summary>
        /// Puts a disabled "Test PID" item where Save was before testing, so Save stays replaced
        /// until the bar items are set again.
        /// </summary>
        void testUserPid () {
            UIBarButtonItem testPidButtonItem = new UIBarButtonItem("Test PID", UIBarButtonItemStyle.Plain, TestButton_TouchUpInside);
            testPidButtonItem.Enabled = false;

            NavigationItem.SetRightBarButtonItem(testPidButtonItem, true);

            AdvancedUserPID pid = UserPid;

            testUserPidCore (pid);
        }

        /// <summary>
        /// Builds a PID from the form's values with unit "#", marked user-defined and carrying the
        /// form's mode. It wraps that PID alone in a PerformanceQuery with zeros and presents the
        /// querying view in its own navigation controller.
        /// </summary>
        void testUserPidCore (AdvancedUserPID pid) {
            string conversionFormula = pid.Formula;

            PID dataPid = new PID(pid.Pid, pid.ResponseBytes, pid.Name, "#", conversionFormula, pid.MinValue, pid.MaxValue, true);
            dataPid.UserDefined = true;
            dataPid.PidMode = pid.PidMode;

            List<PID> dataPids = new List<PID>();
            dataPids.Add(dataPid);

            PerformanceQuery query = new PerformanceQuery(pid.Name, 0, 0, 0, dataPids);

            PidQueryingViewController pidQueryingViewController = new PidQueryingViewController(query);
            UINavigationController navController = new UINavigationController(pidQueryingViewController);

            PresentViewController(navController, true, null);
        }

        /// <summary>
        /// After presenting the test, it re-enables whatever item sits at the right of the bar,
        /// which after setup is Save.
        /// </summary>
        void TestButton_TouchUpInside(object sender, EventArgs e)
        {
            UIBarButtonItem testPidButtonItem = NavigationItem.RightBarButtonItem;

            AdvancedUserPID pid = UserPid;

            testUserPidCore(pid);

            testPidButtonItem.Enabled = true;
            testPidButtonItem.Style = UIBarButtonItemStyle.Plain;
        }
    }
}

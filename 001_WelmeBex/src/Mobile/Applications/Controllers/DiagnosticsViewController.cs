/*
 * Builds the Diagnostics tab bar. ViewDidLoad creates four screens, wraps each one in its own
 * navigation controller and gives every tab the shared badge colour. In demo mode the fourth tab
 * is a second trouble-codes screen titled with the localized "Clear Fault Codes" string, in place
 * of the diagnostic report. AddContentsButton puts one bar button on the right of whichever screen
 * each tab currently shows. RemoveContentsButton clears it by passing null through the same path.
 */
using System;
using UIKit;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Controllers
{
    /// <summary>
    /// Class DiagnosticsViewController
    /// </summary>
    /// <seealso cref="UIKit.UITabBarController" />
    /// <seealso cref="WelmeBex.Mobile.Applications.Controllers.IShowContentsButton" />
    public class DiagnosticsViewController : UITabBarController, IShowContentsButton
    {
        /// <summary>
        /// The trouble codes
        /// </summary>
        private UIViewController troubleCodes;

        /// <summary>
        /// The freeze frame
        /// </summary>
        private UIViewController freezeFrame;

        /// <summary>
        /// The pid grid
        /// </summary>
        private UIViewController pidGrid;

        /// <summary>
        /// The diagnostic report
        /// </summary>
        private UIViewController diagnosticReport;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticsViewController" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DiagnosticsViewController ()
        {
            // Set in the constructor, so the bar style is in place before ViewDidLoad fills in the
            // tabs.
            TabBar.BarStyle = UIBarStyle.Default;
        }

        #region UIViewController Implementation

        /// <summary>
        /// Views the did load.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ViewDidLoad ()
        {
            base.ViewDidLoad ();
            
            Title = "Diagnostics";

            // The screens are built here, not in the constructor, so they exist only once the tab
            // bar's own view has loaded.
            troubleCodes = new TroubleCodesView ();
            freezeFrame = new FreezeFrameView ();
            pidGrid = new PIDGridView ();
            // The cast gives both branches of the conditional the common type UIViewController.
            // Without it, TroubleCodesView and DiagnosticReportView would have no shared result
            // type.
            diagnosticReport = 
                AI.Version.IsDemo 
                ? (UIViewController)new TroubleCodesView { Title = Localizer.S ("Clear Fault Codes") }
                : new DiagnosticReportView ();

            // The tabs appear in array order. Each screen gets its own navigation controller, and
            // therefore its own navigation bar, which is where AddContentsButton places the
            // button.
            ViewControllers = new UIViewController[] {
                new UINavigationController (troubleCodes),
                new UINavigationController (freezeFrame),
                new UINavigationController (pidGrid),
                new UINavigationController (diagnosticReport)
            };

            // The loop variable is declared as UINavigationController, so each element is cast.
            // The cast holds because every entry set just above is one.
            foreach (UINavigationController view in ViewControllers)
            {
                view.TabBarItem.BadgeColor = AI.UI.Colors.BadgeColor;
            }
        }

        #endregion

        #region IShowContentsButton Members

        /// <summary>
        /// Adds the contents button.
        /// </summary>
        /// <param name="button">Button.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddContentsButton (UIBarButtonItem button)
        {
            // Only the screen on top of each tab's navigation stack gets the button. A screen
            // pushed later does not receive it from this call.
            foreach (UIViewController child in ViewControllers)
            {
                // Any tab that is not a navigation controller is skipped rather than cast.
                if (child is UINavigationController)
                {
                    UINavigationController navigationController =
                        child as UINavigationController;

                    // The change is applied without animation. A null button removes whatever
                    // right-hand item the screen had.
                    navigationController.VisibleViewController.NavigationItem
                        .SetRightBarButtonItem (button, animated: false);
                }
            }
        }

        /// <summary>
        /// Removes the contents button.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveContentsButton ()
        {
            /// A null reference will hide the button.
            AddContentsButton (null);
        }

        #endregion
    }
}

/*
 * Builds the Monitors tab bar: monitor tests, oxygen sensors, on-board tests and vehicle
 * information. Each screen sits in its own navigation controller, and every tab gets the shared
 * badge colour. AddContentsButton walks the tabs and sets one shared bar button as the right item
 * of each tab's visible screen. RemoveContentsButton reuses it with null to clear that slot.
 */
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Controllers
{
    /// <summary>
    /// Class MonitorsViewController
    /// </summary>
    /// <seealso cref="UIKit.UITabBarController" />
    /// <seealso cref="WelmeBex.Mobile.Applications.Controllers.IShowContentsButton" />
    public class MonitorsViewController : UITabBarController, IShowContentsButton
    {
        /// <summary>
        /// The monitor tests
        /// </summary>
        private UIViewController monitorTests;

        /// <summary>
        /// The oxygen sensors
        /// </summary>
        private UIViewController oxygenSensors;

        /// <summary>
        /// The onboard tests
        /// </summary>
        private UIViewController onboardTests;

        /// <summary>
        /// The vehicle information
        /// </summary>
        private UIViewController vehicleInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorsViewController" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MonitorsViewController ()
        {
            // Applied at construction time, before ViewDidLoad creates and installs the tab
            // contents.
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
            // The base implementation runs first; the tabs are then built on top of the loaded
            // view.
            base.ViewDidLoad ();
            
            Title = "Monitors";
            
            // All four screens are created fresh each time ViewDidLoad runs. The fields keep the
            // unwrapped screens, while the tab bar holds their navigation controllers.
            monitorTests = new MonitorTests ();
            oxygenSensors = new OxygenSensorsView ();
            onboardTests = new OnBoardTestsView ();
            vehicleInformation = new VehicleInformationView ();

            // Array order fixes the tab order. Each navigation controller gives its screen the
            // navigation bar that AddContentsButton writes to.
            ViewControllers = new UIViewController[] {
                new UINavigationController (monitorTests),
                new UINavigationController (oxygenSensors),
                new UINavigationController (onboardTests),
                new UINavigationController (vehicleInformation)
            };

            // Declaring the loop variable as UINavigationController casts every tab. This holds
            // only because every entry assigned above is wrapped.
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
            // Each tab is visited in turn, so one UIBarButtonItem instance is set on every tab's
            // visible screen.
            foreach (UIViewController child in ViewControllers)
            {
                // Tabs that are not navigation controllers are skipped, so the cast below cannot
                // fail.
                if (child is UINavigationController)
                {
                    UINavigationController navigationController =
                        child as UINavigationController;

                    // Only the top screen of each stack is changed, with no animation. Passing
                    // null removes the right-hand item.
                    navigationController
                        .VisibleViewController.NavigationItem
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

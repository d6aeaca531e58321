namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Class TipManager to manage.
    /// </summary>
    internal partial class TipManager
    {
        /// <summary>
        /// The <see cref="dashboardTipsShown" /> instance property helps us
        /// determine if the first time tips have been shown for the contents
        /// screen.
        /// </summary>
        /// <see cref="dashboardTipsShown" />
        private bool dashboardTipsShown;

        /// <summary>
        /// The <see cref="mapTipsShown" /> instance property helps us
        /// determine if the first time tips have been shown for the map
        /// gauges.
        /// </summary>
        /// <see cref="mapTipsShown" />
        private bool mapTipsShown;

        /// <summary>
        /// The <see cref="monitorTestsTipsShown" /> property helps us
        /// determine if the first time tips have been shown for the monitor
        /// tests.
        /// </summary>
        /// <see cref="monitorTestsTipsShown" />
        private bool monitorTestsTipsShown;

        /// <summary>
        /// The <see cref="graphingTipsShown" /> property helps us
        /// determine if the first time tips have been shown for the
        /// graphing tips.
        /// </summary>
        /// <see cref="graphingTipsShown" />
        private bool graphingTipsShown;

        /// <summary>
        /// The tip manager uses this class to indicate whether or not the tips
        /// have been previously shown.
        /// </summary>
        /// <see cref="preferences" />
        private Preferences preferences;

        /// <summary>
        /// Initializes a new instance of the <see cref="TipManager" /> class.
        /// </summary>
        /// <param name="preferences">The object that reflects the tip preferences.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TipManager (Preferences preferences)
        {
            // The bool fields only stop a second tip within this session; the stored preference is
            // what suppresses tips across launches.
            this.preferences = preferences;
            dashboardTipsShown = false;
            mapTipsShown = false;
            monitorTestsTipsShown = false;
        }

        /// <summary>
        /// Resets the dashboard and map tips to be shown.
        /// </summary>
        private bool TipsEnabled
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Each stored flag is the inverse of the value, so setting true marks every tip as
                // not yet shown and setting false marks all as shown.
                preferences.Tips.DashboardTipsShown = !value;
                preferences.Tips.MapTipsShown = !value;
                preferences.Tips.MonitorTestsTipsShown = !value;
                preferences.Tips.GraphingTipsShown = !value;
            }
        }

        /// <summary>
        /// Shows the dashboard tips.
        /// </summary>
        /// <see cref="ShowTip(string)" />
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ShowDashboardTips ()
        {
            // The in-memory flag is checked first, so the main-thread preference read is skipped
            // once the tip has shown this session.
            if (!dashboardTipsShown &&
                 InvokeOnMainThread (() => !preferences.Tips.DashboardTipsShown))
            {
                ShowTip ("Tap the DATA icon to enter a live, rapidly-updating PID " +
                         "viewing screen.\nButtons are located at the top and bottom, " +
                         "which cause various actions to occur. A vehicle information " +
                         "screen is available via the VIN button at the top.");

                // Both the session flag and the stored preference are set, so the tip neither
                // repeats now nor after a restart.
                dashboardTipsShown = true;
                InvokeOnMainThread (() => 
                    preferences.Tips.DashboardTipsShown = true);
            }
        }

        /// <summary>
        /// Shows the map tips.
        /// </summary>
        /// <see cref="ShowTip(string)" />
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ShowMapTips ()
        {
            // Same two-level check as the dashboard tip: session flag first, then the stored
            // preference on the main thread.
            if (!mapTipsShown &&
                 InvokeOnMainThread (() => !preferences.Tips.MapTipsShown))
            {
                ShowTip ("Tap the dial to configure which PIDs appear on this screen.");
                mapTipsShown = true;

                InvokeOnMainThread (() => 
                    preferences.Tips.MapTipsShown = true);
            }
        }

        /// <summary>
        /// Shows the monitor tests tips.
        /// </summary>
        /// <see cref="ShowTip(string)" />
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ShowMonitorTestsTips ()
        {
            // Same two-level check as the other tips, using the monitor tests flag.
            if (!monitorTestsTipsShown &&
                InvokeOnMainThread (() => !preferences.Tips.MonitorTestsTipsShown))
            {
                ShowTip ("If you have multiple monitor tests, touch the lower-" +
                         "left arrow button to switch between them.\nTo change the " +
                         "color theme, tap it from anywhere on this screen.");

                monitorTestsTipsShown = true;

                InvokeOnMainThread (() => 
                    preferences.Tips.MonitorTestsTipsShown = true);
            }
        }

        /// <summary>
        /// Shows the graphing tips.
        /// </summary>
        /// <see cref="ShowTip(string)" />
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ShowGraphingTips ()
        {
            // Same two-level check as the other tips, using the graphing flag.
            if (!graphingTipsShown &&
                InvokeOnMainThread (() => !preferences.Tips.GraphingTipsShown))
            {
                ShowTip ("Zoom and pan functions are inactive by default.\n" +
                         "In the menu, touch the gear button to configure " +
                         "the graphs and \"Zoom\" to toggle zooming and panning.\n");

                graphingTipsShown = true;

                InvokeOnMainThread (() =>
                    preferences.Tips.GraphingTipsShown = true);
            }
        }

        /// <summary>
        /// Shows a tip.
        /// </summary>
        /// <param name="tipMessage">Message to display.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowTip (string tipMessage)
        {
            UIKit.UIAlertController alert = 
                UIKit.UIAlertController.Create (
                    "Tip", 
                    tipMessage, 
                    UIKit.UIAlertControllerStyle.Alert);

            alert.AddAction (
                UIKit.UIAlertAction.Create (
                    "Yes!", 
                    UIKit.UIAlertActionStyle.Default, 
                    (action) => 
                    {
                        /// OK, do nothing.
                    }));

            // Choosing No sets TipsEnabled to false, which marks every stored shown flag as set, so
            // no tip appears again this session or on a later launch.
            alert.AddAction (
                UIKit.UIAlertAction.Create (
                    "No", 
                    UIKit.UIAlertActionStyle.Destructive, 
                    (action) => 
                    {
                        TipsEnabled = false;
                    }));

            // The tip is presented on the visible controller; the caller must already be on the
            // main thread.
            UIKit.UIViewController viewController = 
                AIUtilities.VisibleViewController;

            viewController.PresentViewController (
                alert, 
                animated: true, 
                completionHandler: null);
        }
    }
}

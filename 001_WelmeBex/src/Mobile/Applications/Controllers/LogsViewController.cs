using UIKit;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications.Logs;

namespace WelmeBex.Mobile.Applications.Controllers
{
    /// <summary>
    /// Class LogsViewController
    /// </summary>
    /// <seealso cref="UIKit.UITabBarController" />
    /// <seealso cref="WelmeBex.Mobile.Applications.Controllers.IShowContentsButton" />
    public class LogsViewController : UITabBarController, IShowContentsButton
    {
        /// <summary>
        /// The message log view
        /// </summary>
        private UIViewController messageLogView;

        /// <summary>
        /// The data logs view
        /// </summary>
        private UIViewController dataLogsView;

        /// <summary>
        /// The trip meter view
        /// </summary>
        private UIViewController tripMeterView;

        /// <summary>
        /// The graphing view
        /// </summary>
        private UIViewController graphingView;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogsViewController" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LogsViewController ()
        {
            // The style is set in the constructor so it applies before the view loads.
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
         
            Title = "Logs";
            
            messageLogView = new MessageLogView ();
            dataLogsView = new DataLogsView ();
            tripMeterView = new TripMeterView ();
            graphingView = new GraphingController ();

            // Each tab gets its own navigation controller; AddContentsButton depends on this.
            ViewControllers = new UIViewController[] {
                new UINavigationController (messageLogView),
                new UINavigationController (dataLogsView),
                new UINavigationController (tripMeterView),
                new UINavigationController (graphingView)
            };

            // The loop variable is cast to UINavigationController, so any other child type here
            // would throw.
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
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddContentsButton (UIBarButtonItem button)
        {
            // The button goes on each tab's visible controller, so a controller pushed later does
            // not get it.
            foreach (UIViewController child in ViewControllers)
            {
                if (child is UINavigationController)
                {
                    UINavigationController navigationController =
                        child as UINavigationController;

                    // A single button instance is set on every tab's navigation item; passing null
                    // clears it.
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

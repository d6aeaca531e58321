/*
 * Lists the dashboards of the vehicle stored in shared preferences, and acts as the
 * IReloadDashboards target that rows call after they change a vehicle's dashboard list.
 * ViewDidAppear reads the active vehicle, sets the title and starts a background load. That load's
 * foreground continuation calls ReloadDashboards, which loads the vehicle's dashboards from
 * DashboardDatabase into the shared list and reloads the table. The Add button copies and links
 * the listed dashboards, updates the database in a background task with a progress HUD, and
 * reloads when that finishes. The nested table source keeps its own list reference, pushes a
 * display view on selection, and renumbers PageIndex after moves and deletes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BigTed;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities;
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.Utilities.UploadManagement;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.WebServices.iOS;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public partial class DashboardActiveVehicleTableView : UITableViewController, IReloadDashboards
    {
        /// <summary>
        /// Read from shared preferences on every ViewDidAppear. It is null when no vehicle is
        /// active, which disables Add and leaves the title without a vehicle name.
        /// </summary>
        private Vehicle activeVehicle;
        /// <summary>
        /// Filled by ReloadDashboards; the database update tasks and the copy-and-link step read
        /// this list.
        /// </summary>
        private IList<DashboardInformation> dashboardInformationForActiveVehicle;
        private UIBarButtonItem doneButton;
        private UIBarButtonItem addButton;
        /// <summary>
        /// Set by the Add button; for a complete vehicle, table editing follows this flag.
        /// </summary>
        private bool isAdding;
        /// <summary>
        /// Token for the will-enter-foreground observer registered in ViewDidLoad.
        /// </summary>
        private NSObject observerToken;

        public DashboardActiveVehicleTableView()
        {
            Title = Resources.Dashboard;
            TabBarItem.Title = Resources.Dashboard;
            TabBarItem.Image = UIImage.FromBundle("SelectDashboardsTabBarImageV2.png");
            // The bar buttons are created in the constructor, so their handlers are attached once,
            // before the view loads.
            doneButton = new UIBarButtonItem(UIBarButtonSystemItem.Done);
            doneButton.Clicked += HandleDoneButtonClicked;
            addButton = new UIBarButtonItem(UIBarButtonSystemItem.Add);
            addButton.Clicked += HandleAddButtonClicked;
            isAdding = false;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            CommonUtilities.LogFirebaseEvent("DashboardActiveVehicleTableView");
            // Spacing at the top of the table view.
            var navigationBarSpacingHeader = new UIView(new CGRect(0, 0, TableView.Frame.Width, 8));
            navigationBarSpacingHeader.BackgroundColor = navigationBarSpacingHeader.BackgroundColor.NextColor();
            var navigationBarSpacingFiller = new UIView(new CGRect(0, .5, TableView.Frame.Width, 7));
            navigationBarSpacingFiller.BackgroundColor = navigationBarSpacingFiller.BackgroundColor.NextColor();
            navigationBarSpacingHeader.AddSubview(navigationBarSpacingFiller);
            TableView.TableHeaderView = navigationBarSpacingHeader;

            // Spacing at the bottom of the table view.
            TableView.TableFooterView = new UIView();

            // Cells are registered by class under DashboardActiveVehicleRow.Key, and headers by
            // nib under DashboardHeaderRow.Key.
            TableView.RegisterClassForCellReuse(typeof(DashboardActiveVehicleRow), DashboardActiveVehicleRow.Key);
            TableView.RegisterNibForHeaderFooterViewReuse(DashboardHeaderRow.Nib, DashboardHeaderRow.Key);

            NavigationItem.LeftBarButtonItem = addButton;
            NavigationItem.RightBarButtonItem = doneButton;
            // Runs once here and again in ViewDidAppear, after the active vehicle has been read.
            setTableViewEditingMode();

            observerToken = UIApplication.Notifications.ObserveWillEnterForeground(HandleApplicationWillEnterForeground);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            // Load and reload dashboards via Task with background thread for unmarshalling dashboard files and with a main thread continuation for modifying UI.
            activeVehicle = CommonUtilities.GetXamarinSharedPreferences().ReadVehicle();
            var activeVehicleIsNotNull = activeVehicle != null;
            addButton.Enabled = addButton.Enabled && activeVehicleIsNotNull; // Only enabled the Add button if a vehicle is active; if addButton is already disabled, do not enable.
            // Example: a vehicle named X gives "X " followed by the Dashboards text; with no
            // active vehicle, the title is just the Dashboards text.
            Title = activeVehicleIsNotNull ? activeVehicle.Name + " " + Resources.Dashboards : Resources.Dashboards;
            loadDashboardViewsInBackgroundReloadDataInForegroundThenDoAction
            (() => ReloadDashboards(true));
            // Reapplied after the vehicle is read, because the editing rules depend on it.
            setTableViewEditingMode();
        }

        /// <summary>
        /// Creates a cold task, so the continuation and the error hook are attached before Start
        /// runs it.
        /// </summary>
        private void loadDashboardViewsInBackgroundReloadDataInForegroundThenDoAction(Action foregroundAction)
        {
            IList<DashboardInformation> dashboardInformation = null;
            var task = new Task(() => dashboardInformation = DashboardDatabase.LoadDashboardInformationForCompleteAndSortedByPageIndex());
            // ContinueWith without options runs whether the load succeeds or throws. It runs on
            // the scheduler captured from the calling thread, so the foreground action also runs
            // after a failed load.
            var continuation = task.ContinueWith(t => foregroundAction?.Invoke(), CommonUtilities.GetTaskSchedulerForCurrentThread());
            // A load exception is shown as an alert, marshalled onto the main thread.
            task.ThenDoBackgroundIfExceptionOccurred(exception => this.InvokeOnMainThread(() => CommonUtilities.ShowAlert(Resources.LoadingDashboardsError, exception.ToString())));
            task.Start();
        }

        /// <summary>
        /// Loads synchronously on the calling thread and reloads the table. It then either scrolls
        /// to the bottom with animation, or restores the vertical offset captured before
        /// ReloadData, so a plain reload keeps the scroll position.
        /// </summary>
        public void ReloadDashboards(bool scrollToBottom = false)
        {
            var positionBeforeLoad = TableView.ContentOffset.Y;
            dashboardInformationForActiveVehicle = DashboardDatabase.LoadDashboardInformationForCompleteAndSortedByPageIndexBelongingTo(activeVehicle);
            TableView.ReloadData();
            if (scrollToBottom)
            {
                var scrollPosition = UITableViewScrollPosition.Bottom;
                var indexPath = NSIndexPath.FromRowSection(dashboardInformationForActiveVehicle.Count, 0);
                TableView.ScrollToRow(indexPath, scrollPosition, true);
            }
            else
            {
                TableView.SetContentOffset(new CGPoint(0, positionBeforeLoad), false);
            }
        }

        private void updateVehicleDashboardsDatabase(Vehicle vehicle, ActiveVehicleDashboardTableSource dashboardTableSource)
        {
            var foregroundAction = new Action(() => ReloadDashboards());
            var title = Resources.UpdatingDashboardsForCurrentVehicle;
            var updateDatabaseErrorMessage = Resources.ErrorEncounteredWhenUpdatingDashboards;
            // The task is only built here; handlers are chained below and Start comes last.
            var task = DashboardManager.UpdateDashboardsInDatabaseForVehicleBackgroundTask(vehicle, dashboardInformationForActiveVehicle, updateDatabaseErrorMessage);
            // True when any listed dashboard name is missing from the vehicle's AppliedDashboards.
            // Example: listed {A, B} against applied {A} leaves B, so the extra foreground reload
            // is chained and the table source gets the active vehicle.
            var isUpdatingDashboardsForCurrentVehicle = dashboardInformationForActiveVehicle.Select(dashboard => dashboard.Dashboard.Name).Except(vehicle.AppliedDashboards).Any();
            if (isUpdatingDashboardsForCurrentVehicle)
            {
                task.ForegroundThen(foregroundAction);
                task.UpdateDestinationVehiclesDatabaseIfActiveVehicleAffectedThenPerformForegroundEvent(title, foregroundAction);
                dashboardTableSource.ActiveVehicle = activeVehicle;
            }
            else
            {
                task.UpdateDestinationVehiclesDatabaseIfActiveVehicleAffectedThenPerformForegroundEvent(title, foregroundAction);
            }
            task.Start();
        }

        private void addEmptyDashboard()
        {
            // Leaves editing mode with animation and puts Add back on the left before the new
            // dashboard is created.
            base.SetEditing(false, true);
            NavigationItem.LeftBarButtonItem = addButton;

            // Add the empty dashboard to the database, reload the dashboards into the table and scroll to the bottom.
            var dashboard = DashboardManager.NewDashboard(activeVehicle.Name); // Create the empty dashboard.
            activeVehicle.AppliedDashboards.Add(dashboard.Name); // Add the dashboard name to the applied dashboards list.
            var dashboardInformation = new DashboardInformation(dashboard);

            // The background update and the editor start together; the editor does not wait for
            // this update to finish.
            updateDashboardsInBackgroundThenDoActionInForeground(Resources.AddingDashboardsAndReloadingPreviousDashboards,
                                                                 () => ReloadDashboards(true));

            // Show the VehicleDashboardEditorView for the new empty dashboard.
            var vehicleDashboardEditorView = new VehicleDashboardEditorView(dashboardInformation.Dashboard, activeVehicle);
            vehicleDashboardEditorView.FinishSaving += (sender, e) => updateDashboardsInBackgroundThenDoActionInForeground(Resources.UpdatingDashboardsForCurrentVehicle,
                                                                                                                           () => ReloadDashboards()); // When dashboards are saved, reload the database.
            var navController = new ModalUINavigationController(vehicleDashboardEditorView); // Modal Navigation Controller
            navController.Present(UIModalPresentationStyle.FormSheet); // Modal View doesn't display in correct position without Navigation Controller.
        }

        private void copyAndLinkDashboards()
        {
            var copiedDashboards = DashboardManager.CopyAndLinkDashboards(dashboardInformationForActiveVehicle);
            var linkedCopyCountBefore = activeVehicle.AppliedDashboards.Count;
            activeVehicle.AppliedDashboards = activeVehicle.AppliedDashboards.Concat(copiedDashboards).ToList();
            // The copy count comes from how much the list grew. Example: 3 entries before and 5
            // after gives 2, which picks the plural message; exactly 1 picks the singular one.
            var numberOfCopiedDashboards = activeVehicle.AppliedDashboards.Count - linkedCopyCountBefore;

            updateDashboardsInBackgroundThenDoActionInForeground(numberOfCopiedDashboards == 1 ? Resources.CopyingAndLinkingDashboard : Resources.CopyingAndLinkingDashboards,
                                                                 () => ReloadDashboards(true));
        }

        /// <summary>
        /// Shared path for add and copy. It builds the database update for the active vehicle and
        /// the current list, chains the foreground action and the progress HUD message, then starts
        /// the task.
        /// </summary>
        private void updateDashboardsInBackgroundThenDoActionInForeground(string enteringBackgroundMessage, Action foregroundAction)
        {
            var updateDatabaseErrorMessage = Resources.ErrorEncounteredWhenUpdatingDashboards;
            var task = DashboardManager.UpdateDashboardsInDatabaseForVehicleBackgroundTask(activeVehicle, dashboardInformationForActiveVehicle, updateDatabaseErrorMessage);
            var title = Resources.UpdatingDashboardsForCurrentVehicle;
            task.UpdateDestinationVehiclesDatabaseIfActiveVehicleAffectedThenPerformForegroundEvent(title, foregroundAction);
            task.UpdatingBackgroundDataWithBigTedProgressHud(enteringBackgroundMessage);
            task.Start();
        }

        private void HandleDoneButtonClicked(object sender, EventArgs e)
        {
            // Pops without animation; this controller has to be inside a navigation stack.
            NavigationController.PopViewController(false);
        }

        private void setTableViewEditingMode()
        {
            // An incomplete vehicle forces the table into editing with selection turned off, and
            // leaves the Add button's state unchanged. Otherwise, editing follows isAdding and Add
            // is enabled exactly when a vehicle is active.
            if (activeVehicle != null && activeVehicle.IncompleteVehicle)
            {
                TableView.SetEditing(true, false);
                TableView.AllowsSelection = false;
            }
            else
            {
                TableView.SetEditing(isAdding, isAdding);
                TableView.AllowsSelection = true;
                addButton.Enabled = activeVehicle != null;
            }
        }

        private void HandleAddButtonClicked(object sender, EventArgs e)
        {
            // The flag is set before copying, so the setTableViewEditingMode call afterwards turns
            // editing on for a complete vehicle.
            isAdding = true;
            copyAndLinkDashboards();
            setTableViewEditingMode();
        }

        private void HandleApplicationWillEnterForeground(object sender, NSNotificationEventArgs e)
        {
            // The reset to the top is marshalled onto the main thread because it is started from
            // the tracked task.
            var position = new Action(() => InvokeOnMainThread(() => TableView.ContentOffset = new CGPoint(0, 0)));
            var task = CommonUtilities.NewTaskTrackedOnFirebaseAndInGC(position);
            task.Start();
        }

        internal partial class SameDashboardEqualityComparer : IEqualityComparer<DashboardInformation>
        {
            public SameDashboardEqualityComparer()
            {
            }
        }

        /// <summary>
        /// A table source that holds its own list, vehicle and reload target, all set through
        /// write-only properties. Reordering and deletion change that list in place.
        /// </summary>
        private class ActiveVehicleDashboardTableSource : UITableViewSourceStyled
        {
            private readonly UINavigationController navigationController;
            private UIImage reoderImage;
            private IList<DashboardInformation> dashboardsInformation;
            private Vehicle activeVehicle;
            private IReloadDashboards dashboardsTableView;

            internal IList<DashboardInformation> DashboardsInformation
            {
                set => dashboardsInformation = value;
            }

            internal Vehicle ActiveVehicle
            {
                set => activeVehicle = value;
            }

            internal IReloadDashboards DashboardsTableView
            {
                set => dashboardsTableView = value;
            }

            public ActiveVehicleDashboardTableSource(UINavigationController navigationController)
            {
                this.navigationController = navigationController;
                reoderImage = UIImage.FromBundle("reorder.png");
            }

            public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
            {
                // The row index maps straight into the list, so the list order must match the
                // table order.
                var dashboardInformation = dashboardsInformation[indexPath.Row];
                var dashboardDisplayView = new DashboardDisplayView(dashboardInformation.Dashboard)
                {
                    Toolbar =
                    {
                        Hidden = false,
                        Translucent = true,
                        BarStyle = UIBarStyle.BlackTranslucent,
                    },
                };
                navigationController.PushViewController(dashboardDisplayView, false);
                tableView.DeselectRow(indexPath, false);
            }

            /// <summary>
            /// The list is updated before DeleteRows, as UITableView requires the data source's row
            /// count to match after a deletion; PageIndex is renumbered afterwards.
            /// </summary>
            private void deleteRow(UITableView tableView, NSIndexPath indexPath)
            {
                var dashboardInformation = dashboardsInformation[indexPath.Row];

                // Remove the dashboard from the collection.
                dashboardsInformation.Remove(dashboardInformation);

                // Delete the row from the data source.
                tableView.DeleteRows(new[] {indexPath}, UITableViewRowAnimation.Automatic);
                updateDashboardPageIndices();
            }

            public override void MoveRow(UITableView tableView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath)
            {
                // Remove, then insert. Example: moving row 0 to row 2 in [A, B, C] gives [B, C,
                // A], and renumbering sets their PageIndex to 0, 1, 2.
                var row = dashboardsInformation[sourceIndexPath.Row];
                dashboardsInformation.RemoveAt(sourceIndexPath.Row);
                dashboardsInformation.Insert(destinationIndexPath.Row, row);
                updateDashboardPageIndices();
            }

            private void updateDashboardPageIndices()
            {
                // Keeps each dashboard's PageIndex equal to its position in the list.
                for (var x = 0; x < dashboardsInformation.Count; x++)
                {
                    dashboardsInformation[x].PageIndex = x;
                }
            }

            public override void WillDisplay(UITableView tableView, UITableViewCell cell, NSIndexPath indexPath)
            {
                // viewIndex stays 0 unless this index path's cell is found among the content
                // view's subviews. IndexOf gives -1 when it is not found, and only a position
                // above 0 is removed.
                var viewIndex = 0;
                var containsView = cell.ContentView.Subviews.Length > 0;
                if (containsView) // This fixes a bug where dashboards are displayed in the wrong order in the table view.
                {
                    var dashboardRow = (DashboardActiveVehicleRow) tableView.CellAt(indexPath);
                    viewIndex = Array.IndexOf(cell.ContentView.Subviews, dashboardRow);
                }

                //If positive number, remove the UIView
                if (viewIndex > 0) // This fixes a bug where dashboards are displayed in the wrong order in the table view.
                {
                    var dashboardRow = cell.ContentView.Subviews[viewIndex];
                    dashboardRow.RemoveFromSuperview();
                }

                // Configure the cell...
                var dashboardInformation = dashboardsInformation[indexPath.Row];
                // Cells are configured only after a vehicle has been set. Every displayed cell
                // must be a DashboardActiveVehicleRow, or the cast throws.
                if (activeVehicle != null)
                {
                    ((DashboardActiveVehicleRow) cell).InitializeCell(dashboardInformation, activeVehicle, dashboardsTableView);
                    cell.ShouldIndentWhileEditing = false;
                }
            }

            public override void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section)
            {
                const float leftMargin = 15f;
                const float headerHeight = 45f;
                // The header is 45 points tall. The label starts 15 points in and is 50 points
                // narrower than the table. The 10-by-10 help button sits 45 points from the right
                // edge and 15 points down.
                var headerFrame = new CGRect(0, 0, tableView.Frame.Width, headerHeight);
                var headerRowLabelFrame = new CGRect(leftMargin, 1f, tableView.Frame.Width - 50, headerHeight);

                var header = new UIView(headerFrame) {BackgroundColor = UIColor.ScrollViewTexturedBackgroundColor};
                var headerRowLabel = new UILabel(headerRowLabelFrame)
                {
                    BackgroundColor = UIColor.ScrollViewTexturedBackgroundColor,
                    Font = UIFont.BoldSystemFontOfSize(14f),
                    Text = Resources.CarbArcGaugePacks,
                    TextColor = UIColor.White,
                };
                var helpButton = new UIButton(new CGRect {Size = new CGSize(10, 10), X = tableView.Frame.Width - 45 - 0, Y = 15});
                helpButton.BackgroundColor = UIColor.Clear;
                helpButton.TouchUpInside += (o, e) => showDashboardHelp();
                helpButton.SetImage(UIImage.FromBundle("help_button.png"), UIControlState.Normal);

                header.Add(helpButton);
                header.Add(headerRowLabel);
                // A new header view is built and added on every call.
                headerView.AddSubview(header);
            }

            private void showDashboardHelp()
            {
                // The help address comes from SimpleUploader and is passed both to the constructor
                // and through Url.
                var url = SimpleUploader.VEHICLE_DASHBOARD_HELP_URL;
                var webView = new DashboardHelpWebView(url) {Url = new NSUrl(url)};
                webView.Use();
                navigationController.PushViewController(webView, true);
            }

            public override void WillDisplayFooterView(UITableView tableView, UIView footerView, nint section)
            {
                // Takes the footer out of its superview just as it is about to be displayed.
                var headerView = (UITableViewHeaderFooterView) footerView;
                headerView.RemoveFromSuperview();
            }
        }
    }
}

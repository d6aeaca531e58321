/*
 * Shows one table row for a dashboard of the active vehicle: either a rendered image of the
 * selected page, or an add-dashboard panel when the dashboard has no pages. InitializeCell stores
 * the dashboard, the vehicle and the reload target, then builds the row's subviews. The link/copy
 * button's action sheet later reads those same stored fields to unlink, copy or import dashboards.
 * Every branch that changes the vehicle's AppliedDashboards list ends by asking the stored
 * IReloadDashboards to reload. InitializeCell therefore has to run before either button is tapped.
 */
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Utilities;
using WelmeBex.Utilities;
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.Utilities.VehicleManagement;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    [Register("DashboardActiveVehicleRow")]
    public partial class DashboardActiveVehicleRow : UITableViewCell
    {
        /// <summary>
        /// Shared reuse identifier; Key wraps the same text as an NSString for registering and
        /// dequeueing the cell.
        /// </summary>
        public static readonly string CellReuseIdentifier = "DashboardRow";
        public new static readonly NSString Key = new NSString(CellReuseIdentifier);
        public new static UINib Nib;
        /// <summary>
        /// Height-to-width ratio of 9:16; multiplying a width by it gives the matching dashboard
        /// height.
        /// </summary>
        public const float DashboardAspectRatio = 0.5625f;
        /// <summary>
        /// Computed once from the main screen width in the static constructor; DashboardHeaderRow
        /// also derives its own height from this value.
        /// </summary>
        internal static readonly float PreferredHeight;
        private UIView dashboardPageView;
        private DashboardInformation dashboardInformation;
        private Vehicle activeVehicle;
        private IReloadDashboards dashboardTableView;
        private DashboardPage dashboardPage;
        private EventHandler attachSubtableHandler;

        static DashboardActiveVehicleRow()
        {
            Nib = UINib.FromName(CommonUtilities.PlatformNibName("DashboardActiveVehicleRow"), NSBundle.MainBundle);
            // Example: a screen 1024 points wide gives 1024 × 0.45 × 0.5625 = 259.2 points with
            // the iPad factor, and 1024 × 0.44 × 0.5625 ≈ 253.4 points with the other factor.
            var scale = UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? .45f : .44f;
            PreferredHeight = UIScreen.MainScreen.Bounds.Width * scale * DashboardAspectRatio; // Background image is 1024 x 566 pixels.
        }

        protected DashboardActiveVehicleRow(IntPtr handle) : base(handle)
        {
        }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // In editing mode FrameX becomes 43, the separator inset's left edge is set to -43,
            // and the attach button moves to x = 15 while keeping its top and size. Outside
            // editing, FrameX returns to 0 and the separator starts 15 points in.
            if (TableView.Editing)
            {
                FrameX = 43.0f;
                var inset = new UIEdgeInsets(0.0f, -FrameX, 0.0f, 0.0f);
                attachSubtableButton.Frame = new CGRect(15, attachSubtableButton.Frame.Top, attachSubtableButton.Frame.Width, attachSubtableButton.Frame.Height);
                SeparatorInset = inset;
            }
            else
            {
                FrameX = 0.0f;
                SeparatorInset = new UIEdgeInsets(0.0f, 15f, 0.0f, 0.0f);
            }
        }

        protected override void Dispose(bool disposing)
        {
            ReleaseDesignerOutlets();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the cell to one dashboard, one vehicle and one reload target, and builds its
        /// content. Each call adds a new subview to the row container. The attach button's handler
        /// is swapped out rather than stacked.
        /// </summary>
        internal void InitializeCell(DashboardInformation dashboardInformation, Vehicle activeVehicle, IReloadDashboards dashboardTableView)
        {
            this.dashboardInformation = dashboardInformation;
            this.activeVehicle = activeVehicle;
            this.dashboardTableView = dashboardTableView;
            // Highlight colour: white level 247/255 ≈ 0.969 at half opacity.
            SelectedBackgroundView = new UIView {BackgroundColor = UIColor.FromWhiteAlpha((float) 247 / 255, 0.5f)};
            if (dashboardInformation.Dashboard.Pages.Count > 0)
            {
                setupLinkedCopyButton();
                var vehicles = Strings.Get("AttachedToTheseCarsWithString1");
                // Each entry of AppliedDashboards adds a new line starting with a bullet. For
                // example, two entries give the localized heading followed by two bullet lines.
                foreach (var vehicle in activeVehicle.AppliedDashboards)
                {
                    vehicles += $"\n• {vehicle}";
                }

                // The text is built once at setup; the previous handler is replaced, so a reused
                // cell shows the alert once.
                if (attachSubtableHandler != null)
                {
                    attachSubtableButton.TouchUpInside -= attachSubtableHandler;
                }

                // The lambda captures this call's message text and dashboard rather than the
                // fields, so the alert shows the values that were current at setup.
                attachSubtableHandler = (s, e) => { MessageBoxes.ShowAlert(this, vehicles, dashboardInformation.Dashboard.Name); };
                attachSubtableButton.TouchUpInside += attachSubtableHandler;
                attachSubtableButton.SetImage(UIImage.FromBundle("Dashboard.png"), UIControlState.Normal);
                attachSubtableButton.ContentMode = UIViewContentMode.ScaleAspectFit;
                // Page.PageIndex chooses which page is displayed, so it must be a valid index into
                // Pages.
                dashboardPage = dashboardInformation.Dashboard.Pages[dashboardInformation.Page.PageIndex];
                // The page is rendered at 600 by 337; if the image keeps that size, its
                // width-to-height ratio is about 1.78.
                var page = new UIImage(dashboardPage.GetRenderedUIImage(600, 337));
                var aspectRatioWidthHeight = (float) (page.Size.Width / page.Size.Height);

                // Width is that ratio times PreferredHeight plus 0.5. Height is PreferredHeight
                // plus 2, starting at y = -2, so the image's bottom edge lands at PreferredHeight.
                // Example: a ratio of 1.78 with PreferredHeight 259.2 gives a frame about 462 wide
                // and 261.2 tall.
                dashboardPageView = new UIImageView(new CGRect(0, -2, (nfloat) (aspectRatioWidthHeight * PreferredHeight + .5), PreferredHeight + 2))
                {
                    Image = page
                };

                dashboardActiveVehicleRow.Add(dashboardPageView);
            }
            else
            {
                // With no pages, the row shows an AddDashboardView on a light grey background
                // (242/255 per channel) instead of a page image.
                var addDashboardView = new AddDashboardView(dashboardInformation, activeVehicle, dashboardTableView)
                {
                    BackgroundColor = new UIColor(242 / 255f, 242 / 255f, 242 / 255f, 1),
                };
                // Keeps the panel's own width but gives it the row container's current height.
                addDashboardView.Frame = new CGRect(0, 0, addDashboardView.Frame.Width, dashboardActiveVehicleRow.Frame.Height);
                dashboardActiveVehicleRow.Add(addDashboardView);
            }
        }

        private void setupLinkedCopyButton()
        {
            // Icon and visibility depend on the page count. From InitializeCell this method is
            // only reached when pages exist, so there the link icon is set and the button is
            // visible.
            var buttonImage = dashboardInformation.Dashboard.Pages.Count > 0 ? UIImage.FromBundle("icon_link.png") : UIImage.FromBundle("CopyDashboardImage.png");
            linkedCopyButton.SetImage(buttonImage, UIControlState.Normal);
            linkedCopyButton.Hidden = dashboardInformation.Dashboard.Pages.Count == 0;
        }

        private void unlinkDashboard()
        {
            // Finds the entry by dashboard name. IndexOf returns -1 when the name is absent, and
            // RemoveAt(-1) throws ArgumentOutOfRangeException, so the name has to be in the list.
            var dashboardIndex = activeVehicle.AppliedDashboards.IndexOf(dashboardInformation.Dashboard.Name);
            activeVehicle.AppliedDashboards.RemoveAt(dashboardIndex);
            // Reloads and scrolls to the bottom; the call is skipped when no reload target was
            // supplied.
            dashboardTableView?.ReloadDashboards(true);
        }

        private void copyDashboard()
        {
            // After copying through CommonUtilities, Title briefly holds the copy's name. That
            // name is appended to the list (Insert at Count adds at the end), and then Title is
            // reset to the copy label.
            CommonUtilities.SerializeDashboardAndCopy(dashboardInformation.Dashboard);
            Title = CommonUtilities.GetAndRemoveCopyStringFromDashboard(dashboardInformation.Dashboard);
            activeVehicle.AppliedDashboards.Insert(activeVehicle.AppliedDashboards.Count, Title);
            dashboardTableView?.ReloadDashboards(true);
            Title = Resources.CopyDashboard;
        }

        [Outlet]
        private UIButton linkedCopyButton { get; set; }

        [Action("linkedCopyButton_TouchUpInside:")]
        private void linkedCopyButton_TouchUpInside(NSObject sender)
        {
            // Builds one of three sheets: unlink when other entries remain besides this dashboard,
            // copy when it applies only here, or import from another vehicle when it has no pages.
            // In each sheet, button 0 is the action and button 1 is cancel, and every Clicked
            // handler ignores any index other than 0.
            UIActionSheet sheet;
            if (dashboardInformation.Dashboard.Pages.Count > 0)
            {
                // The vehicle's entries left after this dashboard's name is taken out; an empty
                // result sends the user to the copy sheet instead.
                var vehicles = activeVehicle.AppliedDashboards.SubListAfterRemovingElement(dashboardInformation.Dashboard.Name);
                if (vehicles.Count > 0)
                {
                    var names = string.Join(Environment.NewLine, vehicles.ToArray());
                    var linkedVehiclesMsg = "This dashboard applied to the following cars:\n" + names;
                    sheet = new UIActionSheet(linkedVehiclesMsg);
                    var unlink = Strings.Get("DoYouWantToUnlinkTheDashboardFromThisVehicle");
                    sheet.AddButton(unlink);
                    sheet.AddButton(Resources.Cancel);
                    sheet.CancelButtonIndex = 1;
                    sheet.Clicked += (o, args) =>
                    {
                        if (args.ButtonIndex != 0)
                        {
                            return;
                        }

                        unlinkDashboard();
                    };
                    Title = Strings.Get("Unlink");
                }
                else
                {
                    sheet = new UIActionSheet(Resources.OnlyAppliesToThisVehicle);
                    var copy = Strings.Get("CopyAndLinkTheDashboardToAnotherVehicle");
                    sheet.AddButton(copy);
                    sheet.AddButton(Resources.Cancel);
                    sheet.CancelButtonIndex = 1;
                    sheet.Clicked += (o, args) =>
                    {
                        if (args.ButtonIndex != 0)
                        {
                            return;
                        }

                        copyDashboard();
                    };
                    Title = Resources.Copy;
                }
            }
            else
            {
                sheet = new UIActionSheet(Resources.CopyApplicableDashboardsFromAnotherVehicle);
                var copy = Strings.Get("CopyApplicableDashboardsFromAnotherVehicle2");
                sheet.AddButton(copy);
                sheet.AddButton(Resources.Cancel);
                sheet.CancelButtonIndex = 1;
                sheet.Clicked += (o, args) =>
                {
                    if (args.ButtonIndex != 0)
                    {
                        return;
                    }

                    var vehicleListSelectorDashboards = new VehicleListSelectorDashboards();
                    vehicleListSelectorDashboards.ActiveVehicle = activeVehicle;
                    var title = activeVehicle.Name + " " + Resources.Dashboards;
                    vehicleListSelectorDashboards.Title = title;

                    // When the selection finishes, the dashboards named in the vehicle's current
                    // list are deleted from every database. Only then is the list replaced with
                    // the names taken from the selection, so the old names are still available for
                    // the delete.
                    vehicleListSelectorDashboards.FinishSelectingDashboards += (sender, e) =>
                    {
                        DashboardDatabase.DeleteDashboardsInAllDatabases(activeVehicle.AppliedDashboards.ToArray());
                        activeVehicle.AppliedDashboards = e.Select(item => item.Vehicle.Name).ToList();

                        dashboardTableView.ReloadDashboards(true);
                        // Both mode branches reload without scrolling, after the scrolled reload
                        // on the line above.
                        CommonUtilities.EvaluateModeAndExecuteAction(() => dashboardTableView.ReloadDashboards(), () => dashboardTableView.ReloadDashboards());
                        CommonUtilities.NewTaskTrackedOnFirebaseAndInGC(() => {  MessageBoxes.ShowAlert(this, Resources.Only
 , Resources.SuccessfullyCopiedAndLinkedDashboards);  }).Start();
                    };

                    var nav = new ModalUINavigationController(vehicleListSelectorDashboards);
                    nav.Present(UIModalPresentationStyle.FormSheet);
                };
                Title = Resources.Copy;
            }

            // Each tap builds a new sheet with new handlers and shows it inside this cell.
            sheet.ShowInView(this);
        }

        private void ReleaseDesignerOutlets()
        {
            // Disposes the outlet and nulls it, so a second Dispose call skips it.
            if (linkedCopyButton != null)
            {
                linkedCopyButton.Dispose();
                linkedCopyButton = null;
            }
        }
    }
}

using System;

using Foundation;
using UIKit;
using CoreGraphics;

using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Base for tables that reload data when the scan tool comes up or the user pulls to refresh;
    /// subclasses supply ReadData.
    /// </summary>
    public abstract class ScanToolConnectionUIViewController : UITableViewController  {
        protected abstract void ReadData();

        public ScanToolConnectionUIViewController(string nibName, NSBundle bundle):base(nibName, bundle) { }
        public ScanToolConnectionUIViewController() { }
        /// <summary>
        /// A screen with the given title.
        /// </summary>
        public ScanToolConnectionUIViewController(string title) { Title = title; }

        /// <summary>
        /// Lets the user pull the table down to read again; the table's refresh control is created
        /// the first time, and kept.
        /// </summary>
        protected void SubscribePullToRefresh()
        {
            if (TableView.RefreshControl == null)
                TableView.RefreshControl = new UIRefreshControl();
            TableView.RefreshControl.ValueChanged += HandleRefreshControlValueChanged;
        }

        /// <summary>
        /// The table makes the styled rows its sources ask for (<see cref="UITableViewSourceStyled.CellKeyStyled"/>).
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            TableView.RegisterClassForCellReuse(typeof(UITableViewCellStyled), UITableViewSourceStyled.CellKeyStyled);
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // Subscribed only while visible and removed in ViewWillDisappear, so hidden screens do
            // not reload and each appearance adds exactly one handler.
            Settings.Instance.ScanTool.ConnectionChanged += HandleConnectionChanged;
            SubscribePullToRefresh();
        }

        public override void ViewWillDisappear(bool animated) {
            base.ViewWillDisappear(animated);
            Settings.Instance.ScanTool.ConnectionChanged -= HandleConnectionChanged;
            TableView.RefreshControl.ValueChanged -= HandleRefreshControlValueChanged;
        }

        protected void RefreshData() {
            ReadData();
        }

        #region Views of the test screens

        private UIButton readButton;
        private UILabel communicatingLabel;
        private LoadingOverlay loadingOverlay;

        /// <summary>
        /// The screen's table.
        /// </summary>
        protected UITableView table
        {
            get { return TableView; }
        }

        /// <summary>
        /// The button that reads the data again, under the table; created on first use.
        /// </summary>
        protected UIButton buttonRead
        {
            get
            {
                if (readButton == null)
                    TableView.TableFooterView = readButton = new UIButton(UIButtonType.RoundedRect);
                return readButton;
            }
        }

        /// <summary>
        /// The label telling that the screen is communicating with the vehicle; hidden once the data shows.
        /// </summary>
        protected UILabel textCommunicating
        {
            get { return communicatingLabel ?? (communicatingLabel = new UILabel { Text = "Communicating with the vehicle..." }); }
        }

        /// <summary>
        /// The panel over the table while data loads (on the screens that show it).
        /// </summary>
        protected LoadingOverlay loadingPanel
        {
            get { return loadingOverlay ?? (loadingOverlay = new LoadingOverlay()); }
        }

        /// <summary>
        /// Shows the time of the data shown above the title.
        /// </summary>
        protected void UpdateTitleBarTime()
        {
            NavigationItem.Prompt = DateTime.Now.ToString("T", System.Globalization.CultureInfo.CurrentCulture);
        }

        #endregion

        private void HandleConnectionChanged(object sender, ConnectionStateEventArgs e) {
            // Only UpAndRunning triggers a reload; every other status is ignored.
            switch (e.Status)
            {
                case ConnectionStatus.UpAndRunning:
                    RefreshData();
                    break;
                default:
                    break;
            }
        }

        private void HandleRefreshControlValueChanged(object sender, EventArgs e) {
            // While the tool is cycling PIDs, a pull arms it to stop instead of reloading; the
            // reload then runs on the main thread.
            if (Settings.Instance.ScanTool.SupportsCyclingToXferData && Settings.Instance.ScanTool.ShouldStopScan)
            {
                Settings.Instance.ScanTool.ShouldStopScan = false;
                TableView.RefreshControl.AttributedTitle = new NSAttributedString("Tap to stop cycling PIDs");
            }
            else BeginInvokeOnMainThread(RefreshData);
        }
    }
}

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
        /// Assumes TableView.RefreshControl has already been created, because it is used here
        /// without a null check.
        /// </summary>
        protected void SubscribePullToRefresh()
        {
            TableView.RefreshControl.ValueChanged += HandleRefreshControlValueChanged;
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // Subscribed only while visible and removed in ViewWillDisappear, so hidden screens do
            // not reload and each appearance adds exactly one handler.
            Settings.Instance.ScanTool.ConnectionChanged += HandleConnectionChanged;
        }

        public override void ViewWillDisappear(bool animated) {
            base.ViewWillDisappear(animated);
            Settings.Instance.ScanTool.ConnectionChanged -= HandleConnectionChanged;
        }

        protected void RefreshData() {
            ReadData();
        }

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

using System;

using UIKit;

namespace WelmeBex.Mobile.Applications {
    public abstract class UITableViewSourceStyled : UITableViewSource {
        /// <summary>
        /// The cast throws if the table supplies a header that is not a
        /// UITableViewHeaderFooterView.
        /// </summary>
        public override void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section) {
            TableViewUtilities.Appearance.Apply((UITableViewHeaderFooterView)headerView);
        }

        public override void WillDisplayFooterView(UITableView tableView, UIView footerView, nint section) {
            TableViewUtilities.Appearance.Apply((UITableViewHeaderFooterView)footerView);
        }
    }
}

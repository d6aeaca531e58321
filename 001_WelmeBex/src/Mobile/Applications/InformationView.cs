/*
 * Lists general and ECU information from the scan tool in a two-section table and keeps two ECU
 * rows live. populateList reads both lists on a background thread, then on the main thread
 * installs a new InformationTableSource and reloads. It runs at load and on each refresh tap.
 * While the view is on screen it handles PID timing events. Each event writes the time per PID and
 * the adapter error count into fixed ECU rows 6 and 10, and reloads only those two rows.
 * NameValueRow holds one row's text and whether name and value share a line.
 */
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class InformationView : UITableViewController
    {
        public InformationView()
        {

        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad ();

			// Refresh rebuilds the source from fresh reads rather than updating rows in place.
			NavigationItem.RightBarButtonItems = new UIBarButtonItem[]{ this.SetButton (UIBarButtonSystemItem.Refresh, delegate {
				populateList ();
			})};

			populateList ();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            // Subscribed while the view is on screen and removed again when it disappears.
            ScanTool.NewPIDTimingAvailable += HandleNewPIDTimingAvailable;
        }

        public override void ViewWillDisappear(bool animated)
        {
            ScanTool.NewPIDTimingAvailable -= HandleNewPIDTimingAvailable;
            base.ViewWillDisappear(animated);
        }

        private void populateList()
        {
            var progressBar = this.CreateProgressBar ();

            InvokeInBackground(delegate {
                var generalItems = ScanTool.GeneralInformation;
                var deviceItems = ScanTool.ECUInformation;
                // Fixed positions in the ECU list, so that list needs at least 11 rows for the
                // timing updates to index into it.
                var refreshRateRowIndex = 6;
                var adapterErrorCountRowIndex = 10;

                InvokeOnMainThread(delegate {
                    TableView.Source = new InformationTableSource(generalItems, deviceItems, refreshRateRowIndex, adapterErrorCountRowIndex);
                    TableView.ReloadData();
                    progressBar.HideProgressBar ();
                });
            });
        }

        /// <summary>
        /// The table is touched only on the main thread. If no InformationTableSource is installed
        /// yet, the cast gives null and the event is dropped.
        /// </summary>
        private void HandleNewPIDTimingAvailable(object sender, PIDMonitorTimingEventArgs e)
        {
            InvokeOnMainThread(() =>
            {
                var source = TableView.Source as InformationTableSource;
                if (source != null) {
                    // F0 rounds to whole milliseconds, e.g. 12.6 becomes "13 ms".
                    source.UpdateDeviceInformation(TableView, $"{e.MillisecondsPerPID:F0} ms", e.AdapterErrorCount.ToString());
                }
            });
        }

        private class InformationTableSource : UITableViewSourceStyled
        {
            private readonly List<NameValueRow> generalItems;
            private readonly List<NameValueRow> deviceItems;
            private readonly int refreshRateRowIndex;
            private readonly int adapterErrorCountRowIndex;

            /// <summary>
            /// Sections are added in this order so index 0 is General and index 1 is ECU, matching
            /// RowsInSection and UpdateDeviceInformation.
            /// </summary>
            public InformationTableSource(List<NameValueRow> generalItems, List<NameValueRow> deviceItems, int refreshRateRowIndex, int adapterErrorCountRowIndex)
            {
                this.generalItems = generalItems;
                this.deviceItems = deviceItems;
                this.refreshRateRowIndex = refreshRateRowIndex;
                this.adapterErrorCountRowIndex = adapterErrorCountRowIndex;
                AddSection(Localizer.S("General"));
                AddSection(Localizer.S("ECU"));
            }

            public override nint RowsInSection(UITableView tableview, nint section)
            {
                // Section 0 is the general list; any other section index uses the ECU list.
                return section == 0 ? generalItems.Count : deviceItems.Count;
            }

            /// <summary>
            /// A row shows its name with its value beside it, or under it.
            /// </summary>
            public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
            {
                NameValueRow row = (indexPath.Section == 0 ? generalItems : deviceItems)[(int)indexPath.Row];
                // A new cell is created for every row. Value1 puts the value to the right of the
                // name; Subtitle puts it underneath.
                UITableViewCell cell = new UITableViewCell(row.NameAndValueOnSameLine ? UITableViewCellStyle.Value1 : UITableViewCellStyle.Subtitle, "NameValueRow");
                cell.TextLabel.Text = row.Name;
                cell.DetailTextLabel.Text = row.Value;
                cell.SelectionStyle = UITableViewCellSelectionStyle.None;
                return cell;
            }

            /// <summary>
            /// Changes the row objects in the list itself, so the reload's GetCell calls read the
            /// new values.
            /// </summary>
            public void UpdateDeviceInformation(UITableView tableView, string refreshRate, string adapterErrorCount)
            {
                deviceItems[refreshRateRowIndex].Value = refreshRate;
                deviceItems[adapterErrorCountRowIndex].Value = adapterErrorCount;

                // Section 1 is the device section; only the two changed rows are reloaded to
                // avoid redrawing the whole table on each timing event.
                tableView.ReloadRows(new[] { NSIndexPath.FromRowSection(refreshRateRowIndex, 1), NSIndexPath.FromRowSection(adapterErrorCountRowIndex, 1) }, UITableViewRowAnimation.None);
            }
        }

        /// <summary>
        /// The two-argument constructor leaves the layout flag false, so those rows use the
        /// Subtitle style.
        /// </summary>
        internal class NameValueRow
        {
            private string name;
            private string value;
            private bool nameAndValueOnSameLine;

            public NameValueRow(string name, string value)
            {
                this.name = name;
                this.value = value;
            }

            public NameValueRow(string name, string value, bool nameAndValueOnSameLine)
            {
                this.name = name;
                this.value = value;
                this.nameAndValueOnSameLine = nameAndValueOnSameLine;
            }

            public string Value
            {
                get { return this.value; }
                set { this.value = value;}
            }

            public string Name {
                // The name is fixed after construction; only the value can change from outside.
                private set { this.name = value; }
                get { return this.name; }
            }

            public bool NameAndValueOnSameLine
            {
                get { return nameAndValueOnSameLine; }
            }
        }
    }

}

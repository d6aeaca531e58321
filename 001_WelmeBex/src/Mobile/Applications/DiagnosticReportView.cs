using System;
using System.Linq;
using System.Threading;

using CoreBluetooth;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.Utilities.Diagnostics;
using WelmeBex.WebServices;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Diagnostics;
using WelmeBex.OBD2;
using WelmeBex.Resources;

#if PLUSID
using PlusID.iOS;
#endif

using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public class DiagnosticReportView : ScanToolConnectionDialogViewController, IDiagnosticReportView
    {
        private class StoredVehicleDataItemRadioElement : StyledRadioElement, IDeletable
        {
            public StoredVehicleDataItem VehicleDataItem
            {
                get;
                private set;
            }

            private void updateCaption()
            {
                Caption = string.Format("{0} {1}", VehicleDataItem.VIN, VehicleDataItem.CapturedAt);
            }

            /// <summary>
            /// Whether the row stands for a stored item, which can be deleted.
            /// </summary>
            public bool CanDelete
            {
                get { return VehicleDataItem != null; }
            }

            /// <summary>
            /// Deletes the stored item.
            /// </summary>
            public bool Delete()
            {
                return VehicleDataItem.Delete();
            }
        }

        private DiagnosticReportSequencer sequencer;
        private DiagnosticReport report;
        private DiagnosticReportElement[] rows = new DiagnosticReportElement[0];
        private StyledSection section;
        private bool isReading;
        private DiagnosticItemState reportState;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            Title = Localizer.S("Diagnostic Report");
            report = SApplication.GetDiagnosticReport();
            sequencer = new DiagnosticReportSequencer(this);
            sequencer.DiagnosticReportComplete += DiagnosticReportSequencer_DiagnosticReportComplete;
            NavigationItem.RightBarButtonItem = new UIBarButtonItem(ImageLoader.LoadUiImage("Menu"), UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
            createNewReport();
        }

        /// <summary>
        /// The report is read each time the screen appears, unless a read is under way.
        /// </summary>
        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            ReadData();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        protected override void ReadData()
        {
            if (isReading)
                return;
            isReading = true;
            (new System.Threading.Thread(ReadDataCore) { Name = "DiagnosticReportView ReadDataThread" }).Start();
        }

        private void ReadDataCore()
        {       
            sequencer.ReadReport();
        }

        /// <summary>
        /// One row per item of the report, with what it read (Waiting before anything is).
        /// </summary>
        private void createNewReport()
        {
            section = new StyledSection(Localizer.S("Diagnostic Report"));
            rows = report.Select((item, index) => new DiagnosticReportElement(item, new PanelLayoutLocation(100, 100f / report.ItemCount, 0, 100f * index / report.ItemCount))).ToArray();
            section.AddAll(rows);
            Root = new RootElement(Title) { section };
        }

        private void setRowState(DiagnosticReportElement rowItem, DiagnosticItemState state)
        {
            rowItem.State = state;
            ReloadData();
        }

        private void setData(DiagnosticReportElement rowItem, DiagnosticItemState state, object item)
        {
            rowItem.SetItem(item, state);
            ReloadData();
            NavigationItem.RightBarButtonItem.Enabled = ((Root.Last() as StyledSection).First() as DiagnosticReportElement).State != DiagnosticItemState.Waiting;
        }

        private void showSelectReportDialog()
        {
        }
                
        private class DiagnosticReportElement : CellStyledStringElement, IPanelLayoutLocation
        {
            private DiagnosticItemState _state;

            /// <summary>
            /// The row of the item, at the location in the report, showing what the item read.
            /// </summary>
            public DiagnosticReportElement(DiagnosticItem item, PanelLayoutLocation location)
            {
                Item = item;
                Location = location;
                Caption = item.Name;
                SetItem(item.Data, item.Data != null ? DiagnosticItemState.Available : DiagnosticItemState.Waiting);
            }

            /// <summary>
            /// The item the row shows.
            /// </summary>
            public DiagnosticItem Item { get; }

            /// <summary>
            /// Where the row is in the report.
            /// </summary>
            public PanelLayoutLocation Location { get; }

            public DiagnosticItemState State
            {
                get
                {
                    return _state;
                }
                set
                {
                    _state = value;
                    updateState();
                }
            }

            private void HandleAccessoryTapped()
            {
            }

            /// <summary>
            /// The item's state, with what it read (which the row's <see cref="Item"/> keeps).
            /// </summary>
            public void SetItem(object item, DiagnosticItemState state)
            {
                State = state;
            }

            /// <summary>
            /// The row shows the item's state in words.
            /// </summary>
            private void updateState()
            {
                Value = StateText(_state);
            }
        }

        private void shareDiagnosticReport(DiagnosticReport report)
        {
        }

        private void storeDiagnosticReport(DiagnosticReport report)
        {
        }

        /// <summary>
        /// Handles the menu button clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
            UIAlertController menu = UIAlertController.Create(Title, null, UIAlertControllerStyle.ActionSheet);
            if (isReading)
                menu.AddAction(UIAlertAction.Create(Localizer.S("Stop Report"), UIAlertActionStyle.Destructive, action => sequencer.CancelAsync()));
            else
                menu.AddAction(UIAlertAction.Create(Localizer.S("New Report"), UIAlertActionStyle.Default, action => ReadData()));
            menu.AddAction(UIAlertAction.Create(Localizer.S("Cancel"), UIAlertActionStyle.Cancel, null));
            PresentViewController(menu, true, null);
        }

        void DiagnosticReportSequencer_DiagnosticReportComplete(object sender, EventArgs e)
        {
            InvokeOnMainThread(() => isReading = false);
        }

        void IDiagnosticReportView.SetItemData(DiagnosticItem item, DiagnosticItemState state, object itemData)
        {
            InvokeOnMainThread(() => setData(rowOf(item), state, itemData));
        }

        void IDiagnosticReportView.SetItemState(DiagnosticItem item, DiagnosticItemState itemState)
        {
            InvokeOnMainThread(() => setRowState(rowOf(item), itemState));
        }

        void IDiagnosticReportView.ScanInitialized()
        {
            InvokeOnMainThread(() =>
            {
                foreach (DiagnosticReportElement row in rows.Where(row => row.Item.Selected))
                    setRowState(row, DiagnosticItemState.SelectedForScan);
            });
        }

        void IDiagnosticReportView.SetReport(DiagnosticReport diagnosticReport)
        {
            InvokeOnMainThread(() =>
            {
                if (diagnosticReport != report)
                {
                    report = diagnosticReport;
                    createNewReport();
                }
                ReloadData();
            });
        }

        IPanelLayoutLocation IDiagnosticReportView.GetGaugeViewLocationForItem(ref DiagnosticItem item)
        {
            return rowOf(item);
        }

        DiagnosticItemState IDiagnosticReportView.ReportState
        {
            set
            {
                InvokeOnMainThread(() =>
                {
                    reportState = value;
                    section.Footer = StateText(value);
                });
            }
        }

        void IDiagnosticReportView.UpdateView()
        {
            InvokeOnMainThread(ReloadData);
        }

        /// <summary>
        /// The footer tells that the read ended (or was stopped), with what went wrong with the modules.
        /// </summary>
        void IDiagnosticReportView.LoadComplete()
        {
            InvokeOnMainThread(() =>
            {
                string end = reportState == DiagnosticItemState.ReadTerminated ? StateText(reportState) : Localizer.S("Report complete");
                section.Footer = string.Join(" ", new[] { end }.Concat(report.GetModuleCommunicationErrors()));
                ReloadData();
            });
        }

        /// <summary>
        /// The row of the item (of its kind); null when the screen does not show it.
        /// </summary>
        private DiagnosticReportElement rowOf(DiagnosticItem item)
        {
            return rows.FirstOrDefault(row => row.Item.Kind == item.Kind);
        }

        /// <summary>
        /// The state in words.
        /// </summary>
        private static string StateText(DiagnosticItemState state)
        {
            switch (state)
            {
                case DiagnosticItemState.Available:
                    return Localizer.S("Available");
                case DiagnosticItemState.NotAvailable:
                    return Localizer.S("Not available");
                case DiagnosticItemState.NotSupported:
                    return Localizer.S("Not supported");
                case DiagnosticItemState.ReadyToScan:
                    return Localizer.S("Ready");
                case DiagnosticItemState.ReadingResult:
                case DiagnosticItemState.InProgress:
                    return Localizer.S("Reading...");
                case DiagnosticItemState.SelectedForScan:
                    return Localizer.S("Queued");
                case DiagnosticItemState.ReadTerminated:
                    return Localizer.S("Stopped");
                case DiagnosticItemState.Waiting:
                    return Localizer.S("Waiting");
                default:
                    return string.Empty;
            }
        }
    }
}

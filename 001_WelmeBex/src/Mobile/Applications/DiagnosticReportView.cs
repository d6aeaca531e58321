using System;
using System.Collections.Generic;
using System.IO;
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
            /// <summary>
            /// The row of the stored item: its VIN and capture time.
            /// </summary>
            public StoredVehicleDataItemRadioElement(StoredVehicleDataItem vehicleDataItem)
            {
                VehicleDataItem = vehicleDataItem;
                updateCaption();
            }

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

        /// <summary>
        /// The stored reports, newest first: choosing one opens it, a swipe deletes one.
        /// </summary>
        private void showSelectReportDialog()
        {
            Section reports = new Section();
            foreach (StoredVehicleDataItem item in StoredVehicleDataItem.FetchAll(reportsFolder))
            {
                StoredVehicleDataItemRadioElement row = new StoredVehicleDataItemRadioElement(item);
                row.Chosen += dvc => showStoredReport(item);
                reports.Add(row);
            }
            NavigationController.PushViewController(new DeletableDialogViewController { Root = new RootElement(Localizer.S("Stored Reports"), new RadioGroup(-1)) { reports } }, true);
        }

        /// <summary>
        /// The stored report's rows, as the report showed them.
        /// </summary>
        private void showStoredReport(StoredVehicleDataItem item)
        {
            Section rows = new Section(string.Format("{0} {1}", item.VIN, item.CapturedAt));
            rows.AddAll(File.ReadAllLines(item.FilePath).Select(line => new StyledStringElement(line)));
            NavigationController.PushViewController(new BaseDialogViewController(new RootElement(Title) { rows }), true);
        }

        /// <summary>
        /// The folder of the stored reports, in the app's documents.
        /// </summary>
        private static string reportsFolder
        {
            get { return Path.Combine(FileSystemService.UserDocumentsFolderPath, "DiagnosticReports"); }
        }
                
        private class DiagnosticReportElement : CellStyledStringElement, IPanelLayoutLocation
        {
            private DiagnosticItemState _state;
            private Func<UIViewController> openItem;

            /// <summary>
            /// The row of the item, at the location in the report, showing what the item read.
            /// </summary>
            public DiagnosticReportElement(DiagnosticItem item, PanelLayoutLocation location)
            {
                Item = item;
                Location = location;
                Caption = item.Name;
                Tapped += HandleAccessoryTapped;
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

            /// <summary>
            /// Opens what the item read in the app's screen for it.
            /// </summary>
            private void HandleAccessoryTapped()
            {
                if (openItem != null)
                    GetActiveNavigationController().PushViewController(openItem(), true);
            }

            /// <summary>
            /// The item's state, with what it read (which the row's <see cref="Item"/> keeps): the row shows it, and
            /// opens it when the item is available and the app has a screen for it.
            /// </summary>
            public void SetItem(object item, DiagnosticItemState state)
            {
                State = state;
                Value = ItemText(item) ?? Value;
                openItem = state == DiagnosticItemState.Available ? screenOf(item) : null;
                Accessory = openItem != null ? UITableViewCellAccessory.DisclosureIndicator : UITableViewCellAccessory.None;
            }

            /// <summary>
            /// The row shows the item's state in words, and opens nothing.
            /// </summary>
            private void updateState()
            {
                Value = StateText(_state);
                openItem = null;
                Accessory = UITableViewCellAccessory.None;
            }

            /// <summary>
            /// The screen that shows what an item read; null when the app has none for it.
            /// </summary>
            private static Func<UIViewController> screenOf(object item)
            {
                switch (item)
                {
                    case MonitorStatusInfo monitors:
                        return () => new MonitorTests(monitors);
                    case TroubleCodeGroup codes:
                        return () => new TroubleCodesView(codes);
                    case FreezeFrame frame:
                        return () => new FreezeFrameView(frame);
                    case Service05Results oxygenSensors:
                        return () => new OxygenSensorsView(oxygenSensors);
                    case Service06Results onBoardTests:
                        return () => new OnBoardTestsView(onBoardTests);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Stores the report and hands its file to the share sheet.
        /// </summary>
        private void shareDiagnosticReport(DiagnosticReport report)
        {
            FileShareHelper.Share(this, storeDiagnosticReport(report).FilePath);
        }

        /// <summary>
        /// Stores what the report's rows show, one row a line, in a file named after the vehicle's VIN and the time.
        /// </summary>
        private StoredVehicleDataItem storeDiagnosticReport(DiagnosticReport report)
        {
            Service09Results information = report.First(item => item.Kind == DiagnosticItemKind.Service09).Data as Service09Results;
            StoredVehicleDataItem stored = StoredVehicleDataItem.Create(reportsFolder, information == null ? string.Empty : information.VIN, DateTime.Now);
            File.WriteAllLines(stored.FilePath, report.Select(item => item.Name + ": " + (ItemText(item.Data) ?? StateText(DiagnosticItemState.NotAvailable))));
            return stored;
        }

        /// <summary>
        /// What an item read, in words; null when it read nothing.
        /// </summary>
        private static string ItemText(object item)
        {
            switch (item)
            {
                case MonitorStatusInfo monitors:
                    List<TestStatus> supported = monitors.TestStatuses.Where(status => status.StatusWhenAvailable == AvailabilityStatus.Available).ToList();
                    return Localizer.S("{0} of {1} monitors complete", supported.Count(status => status.ReportedComplete), supported.Count);
                case TroubleCodeGroup codes:
                    string[] found = codes.GetAllExistingCodes().Select(code => code.Code).Distinct().ToArray();
                    return found.Length == 0 ? Localizer.S("No codes detected") : string.Join(", ", found);
                case FreezeFrame frame:
                    return frame.TroubleCode ?? Localizer.S("No freeze frame stored");
                case Service05Results oxygenSensors:
                    return Localizer.S("Test results: {0}", oxygenSensors.TestModuleResults.Sum(module => module.Count));
                case Service06Results onBoardTests:
                    return Localizer.S("Test results: {0}", onBoardTests.TestModuleResults.Sum(module => module.Count));
                case Service09Results information:
                    return information.VIN;
                case ICollection<GenericPIDResponse> values:
                    return Localizer.S("{0} values", values.Count);
                default:
                    return null;
            }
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
            DiagnosticReport completed = DiagnosticReportSequencer.StoredDiagnosticReport;
            if (!isReading && completed != null)
            {
                menu.AddAction(UIAlertAction.Create(Localizer.S("Store Report"), UIAlertActionStyle.Default, action => storeDiagnosticReport(completed)));
                menu.AddAction(UIAlertAction.Create(Localizer.S("Share Report"), UIAlertActionStyle.Default, action => shareDiagnosticReport(completed)));
            }
            menu.AddAction(UIAlertAction.Create(Localizer.S("Stored Reports"), UIAlertActionStyle.Default, action => showSelectReportDialog()));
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

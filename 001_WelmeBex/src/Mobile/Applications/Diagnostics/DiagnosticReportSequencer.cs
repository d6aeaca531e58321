/*
 * Runs a diagnostic scan over the application's current report, reading each selected item from
 * the vehicle in turn and pushing item states and data to an optional view as it goes. ReadReport
 * clears old results, walks the report's items, starts module communication where needed, reads
 * each selected item and keeps a copy of the scanned report in the static StoredDiagnosticReport.
 * CancelAsync sets a flag that the loop checks between steps. SetViewItemState remembers the last
 * highlighted item in fields, so moving to the next item can put the previous one back to
 * SelectedForScan. AveragingStopwatch times each item's communication start-up, and its total
 * becomes the report's execution time.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Diagnostics
{
    partial class DiagnosticReportSequencer
    {
        internal static readonly string BundleKey = "OBD2App.DiagnosticReportSequencer.bundle";
        internal static readonly string DiagnosticReportAvailableKey = "DiagnosticReportSequencer.DiagnosticReportAvailable";
        /// <summary>
        /// Copy of the last scanned report. ReadReport sets it to null before the scan and to a new
        /// DiagnosticReport built from the scanned report after it, so it stays null when clearing
        /// the old results fails.
        /// </summary>
        internal static DiagnosticReport StoredDiagnosticReport;
        /// <summary>
        /// The application's connection id at the start of the last scan, recorded even if clearing
        /// the results then fails.
        /// </summary>
        internal static int ConnectionId;

        /// <summary>
        /// Optional; most view calls are skipped when it is null.
        /// </summary>
        IDiagnosticReportView view;
        /// <summary>
        /// Set by CancelAsync or by too many read errors; ReadReport checks it between steps and
        /// clears it once it has marked the scan terminated.
        /// </summary>
        bool cancelRead;
        /// <summary>
        /// True while ReadReport runs; RefreshViewState leaves the view alone while it is set.
        /// </summary>
        bool isReadingReport;
        /// <summary>
        /// The selected item last highlighted through SetViewItemState, with the state it was given
        /// or read to; used to restore its look when the next item is highlighted.
        /// </summary>
        DiagnosticItem lastDiagnosticItem;
        DiagnosticItemState lastDiagnosticItemState;

        internal event EventHandler DiagnosticReportComplete;

        public DiagnosticReportSequencer(IDiagnosticReportView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Only raises flags, so the running scan stops at its next check rather than at once.
        /// Clearing isReadingReport here lets RefreshViewState reset the view before ReadReport
        /// returns.
        /// </summary>
        internal void CancelAsync()
        {
            // need to cancel scan
            cancelRead = true;
            isReadingReport = false;
        }

        /// <summary>
        /// Puts the view into its scan-initialised state and gives it the application's current
        /// report, without reading anything.
        /// </summary>
        internal void SetViewFromActiveReport()
        {
            if (view != null)
            {
                view.ScanInitialized();

                view.SetReport(SApplication.GetDiagnosticReport());
            }
        }

        /// <summary>
        /// Highlights item with itemState, or, with a null item, sets the report-wide state and
        /// refreshes the view. A previous item left in ReadyToScan or ReadingResult first goes back
        /// to SelectedForScan, so only one item looks in progress at a time. Unselected items are
        /// ignored and do not replace lastDiagnosticItem.
        /// </summary>
        void SetViewItemState(DiagnosticItem item, DiagnosticItemState itemState)
        {
            if (view != null)
            {
                // invalidate previous results
                if (lastDiagnosticItem != null)
                {
                    IPanelLayoutLocation location = view.GetGaugeViewLocationForItem(ref lastDiagnosticItem);

                    // Only items the view can place get their state changed.
                    if (location != null)
                    {
                        if ((lastDiagnosticItemState == DiagnosticItemState.ReadyToScan) || (lastDiagnosticItemState == DiagnosticItemState.ReadingResult))
                        {
                            view.SetItemState(lastDiagnosticItem, DiagnosticItemState.SelectedForScan);
                        }
                    }
                }

                // update state
                if (item == null)
                {
                    view.ReportState = itemState;
                    view.UpdateView();
                }
                else if (item.Selected)
                {
                    IPanelLayoutLocation location = view.GetGaugeViewLocationForItem(ref item);

                    if (location != null)
                    {
                        // An item whose ModePid has exactly two transmit CAN identifiers is shown
                        // as SelectedForScan whatever itemState is; any other count shows
                        // itemState.
                        if (item.ModePid.TxCanIdentifiers.Length == 2)
                        {
                            view.SetItemState(item, DiagnosticItemState.SelectedForScan);
                        }

                        if (!(item.ModePid.TxCanIdentifiers.Length == 2))
                        {
                            view.SetItemState(item, itemState);
                        }
                    }
                    // Recorded even when the view cannot place the item, so the next call still
                    // tries to reset it.
                    lastDiagnosticItem = item;
                    lastDiagnosticItemState = itemState;
                }
            }
        }

        /// <summary>
        /// Resets the report state to ReadyToScan unless a scan is under way.
        /// </summary>
        internal void RefreshViewState()
        {
            if (!isReadingReport)
            {
                SetViewItemState(null, DiagnosticItemState.ReadyToScan);
            }
        }

        /// <summary>
        /// Writes any exception to debug output instead of letting it escape, so one failing item
        /// does not end the scan loop.
        /// </summary>
        static void ExecuteAndHandleException(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs the whole scan before returning; when there is no report, only the completion event
        /// is raised.
        /// </summary>
        internal void ReadReport()
        {
            if (view != null)
            {
                view.ReportState = DiagnosticItemState.ReadingResult;
            }
            isReadingReport = true;
            DiagnosticReport report = SApplication.GetDiagnosticReport();

            if (report != null)
            {
                // When clearing fails, the else branch marks every item and the report
                // ReadTerminated without reading anything, and StoredDiagnosticReport stays null.
                bool result = report.ClearResults();

                StoredDiagnosticReport = null;
                ConnectionId = SApplication.ConnectionId;

                if (result)
                {

                    AveragingStopwatch averagingStopwatch = new AveragingStopwatch("Sequence Report");

                    int numberOfItems = report.ItemCount;
                    int currentItemNumber = 0;

                    if (this.view != null)
                    {
                        view.ScanInitialized();
                        if (result)
                        {
                            view.SetReport(SApplication.GetDiagnosticReport());
                        }
                    }

                    foreach (DiagnosticItem item in report)
                    {
                        // Each item's work runs in a lambda, so an exception skips only that item.
                        // A return inside it ends this item only; the cancel check after the
                        // lambda is what leaves the loop.
                        ExecuteAndHandleException(() => {
                            // Reset also stops and counts an interval left running when the
                            // previous item returned between Start and Stop.
                            averagingStopwatch.Reset();
                            currentItemNumber++;

                            if (this.view != null)
                            {
                                SetViewItemState(item, DiagnosticItemState.ReadingResult);
                            }

                            if (cancelRead)
                            {
                                return;
                            }

                            // Unselected items still count in currentItemNumber but are not read.
                            if (item.Selected)
                            {
                                Module module = report.GetModuleForId(item.TxCanId);
                                EcuId ecuId = module.EcuId.EmptyForBroadcast();


                                // For each Mode 06 test result held for this ECU, the module's
                                // read errors are logged and its consecutive read error count is
                                // set back to zero.
                                foreach (Mode06EcuTest test in SApplication.GetDiagnosticReport().MonitorTestResults.GetMode06ResultForEcu(ecuId))
                                {
                                    Debug.WriteLine("Read Timeouts:" + test.TestId + ":" + module.CommunicationStartState.ReadErrors);
                                    module.CommunicationStartState.ConsecutiveReadErrors = 0;

                                }

                                // 0x7DF is the OBD-II functional broadcast request address. With
                                // 20 items the scan stops once more than 10 module starts have failed.
                                if (item.ModePid.TxCanId == ModePid.FunctionalRequestId)
                                {
                                    // Compares the module's total ReadErrors, not the consecutive
                                    // count, and only for items sent to the functional address.
                                    if (module.CommunicationStartState.ReadErrors > 0.5 * numberOfItems)
                                    {
                                        if (view != null)
                                        {
                                            SetErrorTextForModule(module, "Diagnostic scan was terminated due to excessive read errors from vehicle.");
                                        }
                                        cancelRead = true;
                                    }
                                }

                                // Only module start-up is timed, from here to Stop below; the item
                                // read itself is not.
                                averagingStopwatch.Start();

                                // A failed start-up sets error text when there is a view, but the
                                // item is still read.
                                if (module.InitializeCommunicationIfRequired())
                                {
                                    // the user can cancel the scan
                                    if (cancelRead)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    if (view != null)
                                    {
                                        SetErrorTextForModule(module, "Could not communicate with the vehicle.");
                                    }
                                }

                                averagingStopwatch.Stop();

                                // Reads the item and hands what the vehicle gave to the view.
                                lastDiagnosticItemState = item.Read() ? DiagnosticItemState.Available : DiagnosticItemState.NotAvailable;
                                if (view != null)
                                {
                                    view.SetItemData(item, lastDiagnosticItemState, item.Data);
                                }
                            }
                        });

                        // A cancel marks the current item ReadTerminated, clears the flag so the
                        // next scan starts clean, and leaves the loop.
                        if (cancelRead)
                        {
                            cancelRead = false;
                            if (view != null)
                            {
                                view.SetItemState(item, DiagnosticItemState.ReadTerminated);
                                view.ReportState = DiagnosticItemState.ReadTerminated;
                            }
                            break;
                        }
                    }

                    // Catches a cancel the loop did not consume, such as one set after the last
                    // item's check or with a report that has no items.
                    if (cancelRead)
                    {
                        cancelRead = false;
                        if (view != null)
                        {
                            view.ReportState = DiagnosticItemState.ReadTerminated;
                            view.UpdateView();
                        }
                    }

                    report.GetModuleCommunicationErrors();
                    // Average times count gives the summed start-up time: reads of 100, 200 and
                    // 300 ms give 200 × 3 = 600 ms.
                    report.ReportExecutionTime = averagingStopwatch.AverageTimeMilliseconds * averagingStopwatch.NumberOfAverages;
                    Debug.WriteLine(String.Format("Number of reads, started: {0}, cancelled: {1}", averagingStopwatch.NumberOfAverages, currentItemNumber * 2));

                    // store the results
                    StoredDiagnosticReport = new DiagnosticReport(report);
                }
                else
                {
                    ExecuteAndHandleException(() => {
                        foreach (DiagnosticItem item in report)
                        {
                            SetViewItemState(item, DiagnosticItemState.ReadTerminated);
                        }
                        view.ReportState = DiagnosticItemState.ReadTerminated;
                    });
                }

                // update the view
                if (this.view != null)
                {
                    ExecuteAndHandleException(() => {
                        view.LoadComplete();
                    });
                }

                // Taken from the report after both the scanned and the failed-clear paths,
                // including a cancelled scan.
                SApplication.LastDiagnosticScanState = report.GetScanState();

                isReadingReport = false;
            }

            // Raised even when there was no report to scan.
            OnDiagnosticReportComplete(EventArgs.Empty);
        }

        void OnDiagnosticReportComplete(EventArgs e)
        {
            if (DiagnosticReportComplete != null)
                DiagnosticReportComplete(this, e);
        }
    }

    /// <summary>
    /// Sums timed intervals and counts them, giving an average and, through their product, the
    /// total.
    /// </summary>
    class AveragingStopwatch
    {
        double totalMilliseconds;
        int counter;
        bool started;
        string name;
        Stopwatch stopwatch = new Stopwatch();


        internal AveragingStopwatch(string name = "Timer")
        {
            this.name = name;
        }

        internal void Start()
        {
            // A second Start while running is ignored, so only one interval is open at a time.
            if (!started)
            {
                started = true;
                stopwatch.Start();
            }
        }

        internal void Stop()
        {
            if (started)
            {
                started = false;
                stopwatch.Stop();

                // Elapsed is cumulative since the last Reset, so each interval is counted on its
                // own only when Reset runs between intervals, as ReadReport does for every item.
                totalMilliseconds += stopwatch.Elapsed.TotalMilliseconds;
                counter++;
            }
        }

        /// <summary>
        /// Clears the underlying stopwatch but keeps the total and count behind the average.
        /// </summary>
        internal void Reset()
        {
            if (started)
            {
                Stop();
            }
            stopwatch.Reset();
        }

        internal double AverageTimeMilliseconds
        {
            get
            {
                // With no completed interval this returns 0 instead of dividing by zero; otherwise
                // 600 ms over 3 intervals gives 200.
                if (counter == 0)
                {
                    return 0.0;
                }
                return totalMilliseconds / (double)counter;
            }
        }

        internal int NumberOfAverages
        {
            get
            {
                return counter;
            }
        }
    }
}

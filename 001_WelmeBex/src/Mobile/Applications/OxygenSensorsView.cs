/*
 * Two view controllers that show OBD-II diagnostic results in a table: Service 05 oxygen sensor
 * results and Service 06 on-board test results. Each one either shows a report passed to its
 * constructor or reads live data through ScanToolOperations when the Read button is tapped. A live
 * read creates a progress HUD, then reads on a background task and stores a successful result as
 * the recent report. Back on the main thread it shows the results or an error alert, hides the
 * loading panel, and disposes the HUD after a short delay. When a report is shown, the base
 * class's ViewDidAppear and ViewWillDisappear are not called. Each controller builds a fresh
 * nested table source per display, which sets its sections up front and indexes the same data in
 * GetCell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using Foundation;
using UIKit;

using BigTed;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;
using WelmeBex.Resources.View;
using WelmeBex.Resources.Store;
using WelmeBex.Mobile.Applications.Components;
using System.Threading.Tasks;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// The Oxygen Sensor View that displays Service 05 results.  
    /// </summary>
    public partial class OxygenSensorsView : ScanToolConnectionUIViewController
    {
        private UIBarButtonItem refreshButton;
        /// <summary>
        /// Non-null means report mode: the saved results are shown and the base connection
        /// lifecycle calls are skipped.
        /// </summary>
        private Service05Results service05ResultsFromReport;

        /// <summary>
        /// Omitting the argument leaves the field null, which selects live reading.
        /// </summary>
        public OxygenSensorsView(Service05Results service05Results = null) : base()
        {
            service05ResultsFromReport = service05Results;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Any failure while setting up the title, icon or button is logged, and the view
            // carries on partly initialised.
            try
            {
                // Initialize this view
                this.Title = NSBundle.MainBundle.GetLocalizedString("Oxygen Sensors", "The title text on the Oxygen Sensors Screen");
                this.TabBarItem.Image = UIImage.FromBundle("Images/OxygenSensorsTabIcon");

                var screenResources = new OxygenSensorsScreenResources(new FileSystemHelper());
                // GetBestTextForButton chooses the "ReadSolid" text that suits the button's
                // current width.
                this.buttonRead.SetTitle(
                    ViewHelper.GetBestTextForButton(screenResources, "ReadSolid", this.buttonRead.Frame.Width, NSBundle.MainBundle), UIControlState.Normal);
                // Tapping Read goes through HandleRefreshButtonClicked to ReadData.
                this.buttonRead.TouchUpInside += HandleRefreshButtonClicked;
            }
            catch (Exception e)
            {
                DataCollector.LogError(e);
            }
        }

        public override void ViewDidAppear(bool animated)
        {
            // In report mode the loading panel is hidden on the main thread and the saved results
            // are displayed at once, without calling base.ViewDidAppear.
            if (service05ResultsFromReport != null)
            {
                UIApplication.SharedApplication.InvokeOnMainThread(() =>
                {
                    try
                    {
                        loadingPanel.HideLoading();
                    }
                    catch (Exception e)
                    {
                        DataCollector.LogError(e);
                    }
                });

                displayResults(service05ResultsFromReport, service05ResultsFromReport.IsCANVehicle);
            }
            else
            {
                base.ViewDidAppear(animated);
            }
        }

        public override void ViewWillDisappear(bool animated)
        {
            // Mirrors ViewDidAppear: the base handler runs only in live mode, while the right bar
            // button is cleared in both modes.
            if (service05ResultsFromReport == null)
            {
                base.ViewWillDisappear(animated);
            }

            // Now set the right bar button items.
            this.NavigationItem.SetRightBarButtonItem(null, true);
        }

        /// <summary>
        /// Runs on the calling thread only long enough to create the HUD; the scan tool read
        /// happens on a separate task.
        /// </summary>
        protected override void ReadData()
        {
            // perform the operation on my thread.
            ProgressHandle progressBar = null;

            // If creating the HUD throws, progressBar stays null, and the later null check skips
            // disposing it.
            try
            {
                progressBar = new ProgressHandle(this, "Reading...");
            }
            catch (Exception e)
            {
                DataCollector.LogError(e);
            }
            

            // Now start the operation
            Task.Factory.StartNew(() =>
            {
                // Both locals are captured by the main-thread lambda below, which decides between
                // the alert and displayResults.
                Service05Results results = null;
                bool errorOccurred = false;

                try
                {
                    // Read the data
                    results = ScanToolOperations.Instance.GetOxygenSensors();
                    errorOccurred = false;

                    // If saving the recent report throws, errorOccurred becomes true even though
                    // results was read, so the user sees the error alert.
                    new RecentReportStore().SetRecentReportForPID(results);
                }
                catch (Exception e)
                {
                    errorOccurred = true;
                    DataCollector.LogError(e);
                }

                // All UIKit work after the read is marshalled to the main thread.
                UIApplication.SharedApplication.InvokeOnMainThread(() =>
                {
                    try
                    {
                        // An exception, a null result and Success == false all lead to the same
                        // error alert.
                        if (errorOccurred || results == null || !results.Success)
                        {
                            // An error occurred.  Show an alert
                            PlatformAlertHelper.ShowOkDialog("Error", "An error occurred while retrieving Oxygen Sensor Monitor Results.");
                        }
                        else
                        {
                            // Display
                            displayResults(results, results.IsCANVehicle);
                        }
                    }
                    catch (Exception e)
                    {
                        DataCollector.LogError(e);
                    }
                    finally
                    {
                        // Runs whether display succeeded or not, so the loading panel is hidden
                        // after every read attempt.
                        try
                        {
                            loadingPanel.HideLoading();

                            // Give it a moment, else it looks like nothing changed
                            Task.Delay(250).ContinueWith(t =>
                            {
                                // Hide the Progress HUD
                                if (progressBar != null)
                                {
                                    UIApplication.SharedApplication.InvokeOnMainThread(() =>
                                    {
                                        try
                                        {
                                            progressBar.Dispose();
                                            progressBar = null;
                                        }
                                        catch (Exception e)
                                        {
                                            DataCollector.LogError(e);
                                        }
                                    });
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        catch (Exception e)
                        {
                            DataCollector.LogError(e);

                            progressBar.Dismiss();
                        }
                    }
                });
            }, TaskCreationOptions.PreferFairness);
        }

        /// <summary>
        /// Assigns a new table source on every call, so a refresh rebuilds all sections from the
        /// new results, and it hides the "communicating" label.
        /// </summary>
        private void displayResults(Service05Results results, bool isCANVehicle)
        {
            this.table.BackgroundColor = UIColor.Clear;
            this.table.Source = new OxygenSensorsTableSource(results);
            this.table.ReloadData();
            this.textCommunicating.Hidden = true;
        }

        private void HandleRefreshButtonClicked(object sender, EventArgs e)
        {
            this.ReadData();
        }

        partial class OxygenSensorsTableSource : UITableViewSourceStyled
        {
            /// <summary>
            /// Sections are created in the order of TestModuleResults, so a section index is also a
            /// module index.
            /// </summary>
            private Service05Results service05Results;

            public OxygenSensorsTableSource(Service05Results service05Results)
            {
                this.service05Results = service05Results;

                // Build the sections
                foreach (TestModuleResult moduleResult in service05Results.TestModuleResults)
                {
                    // One section per module result, titled with that module's ResultName.
                    AddSection(moduleResult.ResultName);
                }
            }

            public override UITableViewCell GetCell(UITableView tableView, Foundation.NSIndexPath indexPath)
            {
                UITableViewCell cell = tableView.DequeueReusableCell(CellKeyStyled, indexPath) as UITableViewCellStyled;

                // The section picks the module and the row picks the test result within it, using
                // the module's indexer.
                TestResult currentResult = service05Results.TestModuleResults[(int)indexPath.Section][(int)indexPath.Row];
                cell.TextLabel.Text = currentResult.ResultName;

                // Reports carrying the "NoUnitsInReport" marker get a fixed message instead of a
                // value. Metric units format the value with up to three decimals (0.4523 gives
                // "0.452", 12 gives "12"). US units concatenate the raw value, and any other unit
                // string leaves the detail text unset.
                if (!service05Results.Units.Equals("NoUnitsInReport"))
                {
                    switch (service05Results.Units)
                    {
                        case UIConstants.MetricUnits:
                            cell.DetailTextLabel.Text = String.Format("{0:##0.###}", currentResult.ResultMinMaxTestValue) + UIConstants.MetricUnitsOfVoltage + " " + currentResult.ResultEvaluation;
                            break;
                        case UIConstants.USUnits:
                            cell.DetailTextLabel.Text = currentResult.ResultMinMaxTestValue + UIConstants.ImperialUnitsOfVoltage + " " + currentResult.ResultEvaluation;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    cell.DetailTextLabel.Text = "Report generated before version 3.9.0.0.";
                }

                return cell;
            }
        }
    }

    /// <summary>
    /// The On-Board Tests View that displays Service 06 results. 
    /// </summary>
    public partial class OnBoardTestsView : ScanToolConnectionUIViewController
    {
        private UIBarButtonItem refreshButton;
        private Service06Results service06ResultsFromReport;
        private volatile bool isCheckingForEngineRunning = false;

        public OnBoardTestsView(Service06Results service06Results = null) : base()
        {
            service06ResultsFromReport = service06Results;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Initialize this view
            this.Title = NSBundle.MainBundle.GetLocalizedString("On Board Tests", "The title text on the On Board Tests Screen");
            this.TabBarItem.Image = UIImage.FromBundle("Images/OBTMTabIcon");

            var screenResources = new OnboardTestsScreenResources(new FileSystemHelper());
            this.buttonRead.SetTitle(
                ViewHelper.GetBestTextForButton(screenResources, "ReadSolid", this.buttonRead.Frame.Width, NSBundle.MainBundle), UIControlState.Normal);
            this.buttonRead.TouchUpInside += HandleRefreshButtonClicked;
        }

        /// <summary>
        /// In report mode the saved results are shown at once and base.ViewDidAppear is not called;
        /// otherwise the base handles appearance.
        /// </summary>
        public override void ViewDidAppear(bool animated)
        {
            if (service06ResultsFromReport != null)
            {
                loadingPanel.HideLoading();
                displayResults(service06ResultsFromReport);
            }
            else
            {
                base.ViewDidAppear(animated);
            }
        }

        /// <summary>
        /// The base handler runs only in live mode, while the right bar button is cleared in both
        /// modes.
        /// </summary>
        public override void ViewWillDisappear(bool animated)
        {
            if (service06ResultsFromReport == null)
            {
                base.ViewWillDisappear(animated);
            }

            // Now set the right bar button items.
            this.NavigationItem.SetRightBarButtonItem(null, true);
        }

        /// <summary>
        /// Show a dialog to warn/remind the user to ensure that the car is off.
        /// </summary>
        protected override void ReadData()
        {
            // The warning is shown only when IsInitDeviceJ8150 is true and the device's
            // FriendlyName contains "Hyundai"; every other case reads straight away.
            bool isJ8150 = ScanToolOperations.Instance.IsInitDeviceJ8150();

            // In case of Hyundai- show warning that making sure that engine is off.
            // For J1850-AN the legacy warning should be thrown.
            if ((isJ8150) && (ScanToolOperations.Instance.FriendlyName.Contains("Hyundai")))
            {
                var warningDialog = new WarningDialog();
                // The read runs only if the dialog's callback reports Result as true; otherwise
                // nothing is read and no HUD appears.
                warningDialog.Present(WarningType.VehicleWarningOnReadData, canShowWarning =>
                {
                    if (canShowWarning.Result)
                    {
                        this.ReadDataCore();
                    }
                });
            }
            else
            {
                this.ReadDataCore();
            }
        }

        /// <summary>
        /// Follows the same background-read and main-thread-display sequence as the oxygen sensor
        /// ReadData, but calls GetTestResults.
        /// </summary>
        private void ReadDataCore()
        {
            // perform the operation on my thread.
            ProgressHandle progressBar = null;

            try
            {
                progressBar = new ProgressHandle(this, "Reading...");
            }
            catch (Exception e)
            {
                DataCollector.LogError(e);
            }

            // Now start the operation
            Task.Factory.StartNew(() =>
            {
                // Captured by the main-thread lambda; a result that was read but failed to save as
                // the recent report still counts as an error.
                Service06Results results = null;
                bool errorOccurred = false;

                try
                {
                    // Read the data
                    results = ScanToolOperations.Instance.GetTestResults();
                    errorOccurred = false;

                    new RecentReportStore().SetRecentReportForPID(results);
                }
                catch (Exception e)
                {
                    errorOccurred = true;
                    DataCollector.LogError(e);
                }

                UIApplication.SharedApplication.InvokeOnMainThread(() =>
                {
                    try
                    {
                        // An exception, a null result and Success == false all show the same error
                        // alert.
                        if (errorOccurred || results == null || !results.Success)
                        {
                            // An error occurred.  Show an alert
                            PlatformAlertHelper.ShowOkDialog("Error", "An error occurred while retrieving On-Board Test Results.");
                        }
                        else
                        {
                            // Display
                            displayResults(results);
                        }
                    }
                    catch (Exception e)
                    {
                        DataCollector.LogError(e);
                    }
                    finally
                    {
                        // Runs whatever the outcome, hiding the loading panel and disposing the
                        // HUD 250 ms later on the main thread.
                        try
                        {
                            loadingPanel.HideLoading();

                            // Give it a moment, else it looks like nothing changed
                            Task.Delay(250).ContinueWith(t =>
                            {
                                // Hide the Progress HUD
                                if (progressBar != null)
                                {
                                    UIApplication.SharedApplication.InvokeOnMainThread(() =>
                                    {
                                        try
                                        {
                                            progressBar.Dispose();
                                            progressBar = null;
                                        }
                                        catch (Exception e)
                                        {
                                            DataCollector.LogError(e);
                                        }
                                    });
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        catch (Exception e)
                        {
                            DataCollector.LogError(e);

                            progressBar.Dismiss();
                        }
                    }
                });
            }, TaskCreationOptions.PreferFairness);
        }

        /// <summary>
        /// Refreshes the title bar time before the table is rebuilt with a new source.
        /// </summary>
        private void displayResults(Service06Results results)
        {
            this.UpdateTitleBarTime();

            this.table.BackgroundColor = UIColor.Clear;
            this.table.Source = new OnBoardTestsTableSource(results);
            this.table.ReloadData();
            this.textCommunicating.Hidden = true;
        }

        private void HandleRefreshButtonClicked(object sender, EventArgs e)
        {
            this.ReadData();
        }

        partial class OnBoardTestsTableSource : UITableViewSourceStyled
        {
            /// <summary>
            /// Maps each section title to its rows. The AddSection loop and GetCell's ElementAt
            /// both enumerate this same dictionary, so section indexes line up.
            /// </summary>
            private Dictionary<string, List<TestResult>> groups;
            /// <summary>
            /// Decides the section key, the sort key and the label used for unsupported rows.
            /// </summary>
            private bool groupByComponent;

            public OnBoardTestsTableSource(Service06Results service06Results)
            {
                // Build the data structure... Check whether to group by System Type or Component
                groups = new Dictionary<string, List<TestResult>>();
                groupByComponent = false;
                List<TestResult> listOfResults = null;

                // First check if each schema resulted in its own TestModuleResult object
                int testModuleResultsCount = service06Results.TestModuleResults.Count;

                // With more than one module, each module becomes its own section holding all its
                // results, and groupByComponent stays false.
                if (testModuleResultsCount > 1)
                {
                    // Don't group by Component.  Just iterate through each TestModuleResult and create a section for it.
                    foreach (TestModuleResult module in service06Results.TestModuleResults)
                    {
                        listOfResults = new List<TestResult>();

                        foreach (TestResult result in module)
                        {
                            listOfResults.Add(result);
                        }

                        groups[module.ResultName] = listOfResults;
                    }
                }
                else
                {
                    // Let's check if they are separated by Component
                    groupByComponent = service06Results.IsGroupByComponent(); // Whether or not it displays in Grouped Mode

                    // For each module result, group the children by TestID.
                    // If there is not only one child for a given TestID, then they are separated by Component.
                    foreach (TestModuleResult module in service06Results.TestModuleResults)
                    {
                        // Set the components list in case they are grouped by Component
                        groups[module.ResultName] = new List<TestResult>();

                        // We can check if any of the components are missing or are duplicates and fake the grouping
                        Dictionary<int, List<TestResult>> testResults = new Dictionary<int, List<TestResult>>();

                        // Each possible test ID is looked up in the module. A count of zero or
                        // more than one (for example two results for the same ID) marks that ID as
                        // non-standard.
                        foreach (int possibleTestID in service06Results.GetPossibleTestIDs())
                        {
                            testResults[possibleTestID] = module.GetResultsForTestID(possibleTestID);
                            bool reportHasGroupedSystemTypesInNonStandardManner = (testResults[possibleTestID].Count == 0) || (testResults[possibleTestID].Count > 1);

                            foreach (TestResult result in testResults[possibleTestID])
                            {
                                // Sections are keyed by component when grouping, otherwise by
                                // module name. TryGetValue leaves listOfResults null when the key
                                // is missing.
                                string resultKey = groupByComponent ? result.Component : module.ResultName;
                                groups.TryGetValue(resultKey, out listOfResults);

                                if (listOfResults != null)
                                {
                                    // Flagged results that land in an existing section get the
                                    // localized "UNSUPPORTED:" prefix, written into the result
                                    // object's Component itself.
                                    if (reportHasGroupedSystemTypesInNonStandardManner)
                                    {
                                        // We are not grouping by component, but something is funny.  Change the Name.
                                        result.Component = NSBundle.MainBundle.GetLocalizedString("UNSUPPORTED:", "Appears before the name of a test that is not supported on-board.") + " " + result.Component;
                                    }
                                }
                                else
                                {
                                    // Create a new List
                                    listOfResults = new List<TestResult>();
                                }

                                listOfResults.Add(result);
                                // Writes the list back so that a newly created list is stored
                                // under its key.
                                groups[resultKey] = listOfResults;
                            }

                            // When grouping by component, each flagged ID also gets a placeholder
                            // row marked UNSUPPORTED and not executed under the module's section.
                            // The placeholder is skipped if ComponentForServiceSixID returns null
                            // for that ID.
                            if (groupByComponent)
                            {
                                // Write up the missing components
                                if ((reportHasGroupedSystemTypesInNonStandardManner) && groups.ContainsKey(module.ResultName))
                                {
                                    TestResult forComponent = new TestResult();
                                    forComponent.TestExecutedOnVehicle = false;
                                    forComponent.Id = possibleTestID;
                                    forComponent.Component = Service06Results.ComponentForServiceSixID(possibleTestID);
                                    forComponent.PassFail = PassFailType.UNSUPPORTED;

                                    if (forComponent.Component != null)
                                    {
                                        groups[module.ResultName].Add(forComponent);
                                    }
                                }
                            }
                        }
                    }
                }

                // Sort each result list!
                foreach (string key in groups.Keys)
                {
                    // Component sections sort rows by result name and module sections sort by
                    // component, so a prefixed "UNSUPPORTED:" component sorts by that prefix.
                    groups[key].Sort(new Comparison<TestResult>((i, j) => groupByComponent ? i.ResultName.CompareTo(j.ResultName) : i.Component.CompareTo(j.Component)));

                    this.AddSection(key);
                }
            }

            public override UITableViewCell GetCell(UITableView tableView, Foundation.NSIndexPath indexPath)
            {
                // ElementAt walks the dictionary up to the section index on every call.
                TestResult currentResult = groups.ElementAt((int)indexPath.Section).Value[(int)indexPath.Row];

                UITableViewCell cell = tableView.DequeueReusableCell(CellKeyStyled, indexPath);

                // Executed tests show their name plus either the value, units and evaluation, or
                // the "did not complete" text when the value equals NoResult. Tests without units
                // show evaluation and pass/fail text only for PassFail values ordered at or below
                // INCOMPLETE, and a blank detail otherwise.
                if (currentResult.TestExecutedOnVehicle)
                {
                    cell.TextLabel.Text = currentResult.ResultName;

                    if (currentResult.HasUnits())
                    {
                        cell.DetailTextLabel.Text =
                            currentResult.ResultMinMaxTestValue != UIConstants.NoResult?
                                currentResult.ResultMinMaxTestValue + " " + currentResult.Units + " " + currentResult.ResultEvaluation :
                                Localizer.Get("TestDidNotCompleteMessage");
                    }
                    else if (currentResult.PassFail <= PassFailType.INCOMPLETE)
                    {
                        cell.DetailTextLabel.Text = currentResult.ResultEvaluation + " " + currentResult.PassFailText;
                    }
                    else
                    {
                        cell.DetailTextLabel.Text = "";
                    }
                }
                else
                {
                    // Grouped sections are already titled by component, so the row shows the
                    // result name; otherwise it shows the component.
                    cell.TextLabel.Text = groupByComponent ? currentResult.ResultName : currentResult.Component;
                    cell.DetailTextLabel.Text = Localizer.Get("ThisTestNotSupported");
                }

                return cell;
            }
        }
    }
}

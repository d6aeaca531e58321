/*
 * Lists the CSV log files in a grouped table behind a header row, with a Start/Stop button that
 * begins or ends the vehicle's CSV log. The list is rebuilt on load, on each connection state
 * change while the view is visible, on pull-to-refresh, and after the button is pressed. Both
 * subscriptions are added in ViewDidAppear and removed in ViewWillDisappear. Tapping a log pushes
 * a detail screen listing its dimension keys, with buttons to share the file in a popover, show
 * its route on a map, or open a CSV view whose display items are built from the log's dimensions.
 * A log row can be deleted only while its file exists and it is not the log being written.
 */
using System;
using System.Linq;

using CoreGraphics;
using UIKit;
using MonoTouch.Dialog;
using CoreLocation;

using WelmeBex.OBD2;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications.Logs
{
	public class DataLogsView : DeletableDialogViewController
	{
		#region BaseDialogViewController implementation
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Style = UITableViewStyle.Grouped;
			
			AddMenuButton();
			// The title follows the logging state at load: a null CurrentCSVLogFile means no log
			// is open, so the button offers "Start".
			NavigationItem.RightBarButtonItem = new UIBarButtonItem(Vehicle.CurrentCSVLogFile == null ? "Start" : "Stop", UIBarButtonItemStyle.Plain, HandleLogButtonClicked);

            Title = GetTranslation("datalogs_title", "Data Logs");
            // Root has to exist before refreshView runs, because refreshView clears it first.
            Root = new RootElement(Title);

			refreshView();
		}

		public override void ViewDidAppear(bool animated)
		{
			// The handler is attached on every appearance and detached when the view disappears.
			Vehicle.ConnectionStateChanged += onConnectionStateChanged;

            // The pull-to-refresh subscription is registered with this controller, which is the
            // same object that Unsubscribe(this) takes in ViewWillDisappear.
            subscribePullToRefresh();
            base.ViewDidAppear(animated);
		}

		public override void ViewWillDisappear(bool animated)
		{
            // This pairs with the += in ViewDidAppear. Without it, every later appearance would
            // add one more handler, and refreshView would run once per handler for each connection
            // change.
            Vehicle.ConnectionStateChanged -= onConnectionStateChanged;
            WelmeBex.Mobile.Applications.DataRefreshManager.Unsubscribe(this);
            base.ViewWillDisappear(animated);
		}
		#endregion

		#region AnimatedViewController implementation
        #endregion

        #region View updating
        private void onConnectionStateChanged(object sender, EventArgs e)
        {
            refreshView();
        }

        private void subscribePullToRefresh()
        {
            WelmeBex.Mobile.Applications.DataRefreshManager.Subscribe(delegate
            {
                refreshView();
            }, this);
        }

        /// <summary>
        /// The screen is rebuilt from scratch each time. When Vehicle is null, Root is left empty
        /// with no sections, not even the "No Logs" row.
        /// </summary>
        private void refreshView(bool forceRefresh = false)
        {
            Root.Clear();

            if (Vehicle != null)
            {
                createRoot(Vehicle);
            }
        }

        private void createRoot(Vehicle vehicle)
        {
            Section logSection = new Section();

            // The header always goes in first. The count check below relies on this order.
            logSection.Add(new DataLogHeaderElement());

            // Rows keep the order in which FetchAll returns the files.
            foreach (CSVLogFile csvlogFile in CSVLogFile.FetchAll())
            {
                logSection.Add(new DataLogElement(csvlogFile));
            }

            // Only the header is present when no files were found. With two log files Count is 3
            // and no placeholder is added; with none, Count is 1 and the "No Logs" row is added.
            if (logSection.Count == 1)
            {
                logSection.Add(new StyledStringElement(GetTranslation("datalogs_nologs", "No Logs"))
                { 
                    BackgroundColor = TableViewUtilities.EmptyListColor,
                    TextAlignment = UITextAlignment.Center,
                    Alignment = UITextAlignment.Center 
                });
            }

            Root.Add(logSection);
        }

        /// <summary>
        /// The guard means a call made while a log is already open does not begin a second one.
        /// </summary>
        private void startLogging()
        {
            if (Vehicle.CurrentCSVLogFile == null)
            {
                Vehicle.BeginCSVLog();
            }
        }

        private void stopLogging()
        {
            if (Vehicle.CurrentCSVLogFile != null)
            {
                Vehicle.EndCSVLog();
                NavigationItem.RightBarButtonItem.Title = "Start";
            }
        }
        #endregion

        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a log, or stops the one being written; the button then names the next action.
        /// </summary>
        private void HandleLogButtonClicked(object sender, EventArgs e)
        {
            if (Vehicle.CurrentCSVLogFile == null)
                startLogging();
            else
                stopLogging();
            // The title is worked out from the state after the call rather than flipped. If
            // BeginCSVLog leaves CurrentCSVLogFile null, the button still reads "Start".
            NavigationItem.RightBarButtonItem.Title = Vehicle.CurrentCSVLogFile == null ? "Start" : "Stop";
            // The rebuild shows a newly created or closed file, and it re-reads each row's
            // CanDelete against the new current log.
            refreshView();
        }

        private static void WrapAction(Action action)
        {
            // no animation right now
            action();
        }

        #region DataLogElement class
        /// <summary>
        /// The first row of the log section. It carries no log file, so the deletion interface
        /// reports it as not deletable.
        /// </summary>
        private class DataLogHeaderElement : CellStyledStringElement, IDeletable
        {

            #region IDeletable implementation

            private void deleteLog()
            {
            }

            /// <summary>
            /// The header is no log: it is never deleted.
            /// </summary>
            public bool CanDelete
            {
                get { return false; }
            }

            /// <summary>
            /// Deletes nothing (see <see cref="CanDelete"/>).
            /// </summary>
            public bool Delete()
            {
                return false;
            }
            #endregion

        }

        /// <summary>
        /// One row per CSV log file, captioned with its DataLogName. A tap builds the details text
        /// and pushes the detail screen.
        /// </summary>
        private class DataLogElement : CellStyledStringElement, IDeletable
        {
            public DataLogElement(CSVLogFile csvLogFile)
            {
                CSVLogFile = csvLogFile;
                Caption = csvLogFile.DataLogName;
                Tapped += HandleTapped;
            }

            public CSVLogFile CSVLogFile
            {
                get;
                private set;
            }

            public string Details
            {
                get;
                private set;
            }

            /// <summary>
            /// Whether the row's log file is there to be deleted (and is not the log being written).
            /// </summary>
            public bool CanDelete
            {
                // Paths are compared, not objects. The file currently being written exists on disk
                // but still returns false, because its CSVFilePath equals the current log's path.
                // When no log is open, only existence matters.
                get { return System.IO.File.Exists(CSVLogFile.CSVFilePath) && (Vehicle.CurrentCSVLogFile == null || Vehicle.CurrentCSVLogFile.CSVFilePath != CSVLogFile.CSVFilePath); }
            }

            /// <summary>
            /// Deletes the row's log file; false when it was already gone.
            /// </summary>
            public bool Delete()
            {
                // CanDelete is checked again here, so a missing file or the active log returns
                // false before File.Delete is reached.
                if (!CanDelete)
                    return false;
                System.IO.File.Delete(CSVLogFile.CSVFilePath);
                return true;
            }

            private void HandleTapped()
            {
                // The details are rebuilt on every tap, one dimension key per line. For example,
                // keys "Speed" and "RPM" give "Speed\nRPM", and a log with no dimensions gives an
                // empty string.
                Details = string.Join("\n", CSVLogFile.DataLogDimensions.Select(dimension => dimension.Key));
                DataLogsDetailView view = new DataLogsDetailView(CSVLogFile, Details);

                // In delete editing style the navigation controller comes from
                // GetActiveController; otherwise it comes from the row's own active navigation
                // controller.
                UINavigationController nav = EditingStyle == UITableViewCellEditingStyle.Delete ? GetActiveController() : this.GetActiveNavigationController();
                nav.PushViewController(view, true);
            }
        }
        #endregion

        #region DataLogsDetailView class
        /// <summary>
        /// Detail screen for one log. It holds the file and the precomputed details text it was
        /// created with.
        /// </summary>
        private class DataLogsDetailView : BaseDialogViewController
        {
            private readonly CSVLogFile CSVLogFile;
            private readonly string Details;

            public DataLogsDetailView(CSVLogFile csvLogFile, string details)
            {
                CSVLogFile = csvLogFile;
                Details = details;
            }

            #region BaseDialogViewController implementation
            public override void ViewDidLoad()
            {
                base.ViewDidLoad();

                // createRoot assigns a whole new Root, so each call rebuilds the buttons and
                // sections instead of adding to them. The second call in ViewDidDisappear replaces
                // the screen's contents the same way.
                createRoot();
            }

            public override void ViewWillAppear(bool animated)
            {
                base.ViewWillAppear(animated);
            }

            public override void ViewDidAppear(bool animated)
            {
                base.ViewDidAppear(animated);
            }

            public override void ViewDidDisappear(bool animated)
            {
                base.ViewDidDisappear(animated);

                createRoot();
            }
            #endregion

            private void createRoot()
            {
                Section textSection = new Section();
                // All three buttons are 400×55 points on iPad and 320×44 elsewhere.
                var ShareButton = new UIButton(new CGRect(0, 0, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 400 : 320, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 55 : 44));
                // The background is stretched with 10-point insets on every side, so its edges
                // stay unscaled at any button width.
                ShareButton.SetBackgroundImage(UIImage.FromBundle(@"ButtonBackground.png").CreateResizableImage(new UIEdgeInsets(10, 10, 10, 10)), UIControlState.Normal);
                ShareButton.SetTitle("Share log", UIControlState.Normal);
                ShareButton.TouchUpInside +=ShareButton_TouchUpInside;

                textSection.Add(new StyledElementWithView(ShareButton));

                var OpenInMapsButton = new UIButton(new CGRect(0, 0, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 400 : 320, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 55 : 44));
                OpenInMapsButton.SetBackgroundImage(UIImage.FromBundle(@"ButtonBackground.png").CreateResizableImage(new UIEdgeInsets(10, 10, 10, 10)), UIControlState.Normal);
                OpenInMapsButton.SetTitle("Show route in Maps", UIControlState.Normal);
                OpenInMapsButton.TouchUpInside += OpenInMapsButton_TouchUpInside;

                textSection.Add(new StyledElementWithView(OpenInMapsButton));

                var OpenCsvButton = new UIButton(new CGRect(0, 0, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 400 : 320, UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad ? 55 : 44));
                OpenCsvButton.SetBackgroundImage(UIImage.FromBundle(@"ButtonBackground.png").CreateResizableImage(new UIEdgeInsets(10, 10, 10, 10)), UIControlState.Normal);
                OpenCsvButton.SetTitle("View CSV", UIControlState.Normal);
                OpenCsvButton.TouchUpInside += OpenCsvButton_TouchUpInside;

                textSection.Add(new StyledElementWithView(OpenCsvButton));


                Section logSection = new Section();
                // The details text from the tapped row is shown as a single multiline element
                // below the buttons.
                logSection.Add(new MultilineElement(Details));

                Root = new RootElement("Log Details")
                {
                    textSection,
                    logSection
                };
            }

            private void ShareButton_TouchUpInside(object sender, EventArgs e)
            {
                // The popover is anchored to the tapped button's frame within its superview, with
                // the arrow pointing up.
                var pop = new UIPopoverController(new DataLogEmailPreviewView(CSVLogFile.CSVFilePath, CSVLogFile.DataLogName));
                pop.PresentFromRect((sender as UIButton).Frame, (sender as UIButton).Superview, UIPopoverArrowDirection.Up, true);
            }

            private void OpenInMapsButton_TouchUpInside(object sender, EventArgs e)
            {
                var controller = new DataLogMapView(CSVLogFile.CSVFilePath);

                UINavigationController nav = NavigationController;
                nav.PushViewController(controller, true);
            }

            private void OpenCsvButton_TouchUpInside(object sender, EventArgs e)
            {
                var controller = new DataLogCsvView(CSVLogFile.CSVFilePath);

                // A change of selection reloads only the first element of the first section, with
                // no animation.
                controller.SelectedLogDisplayItemChanged += delegate
                {
                    controller.Root.Reload(controller.Root[0][0], UITableViewRowAnimation.None);
                };

                // Each dimension becomes one display item. Its values are the dimension's entries
                // with FillerValue removed, and its selected values are the entries of
                // CSVLogFile[key] with FillerValue removed.
                foreach( var kvp in CSVLogFile.DataLogDimensions)
                {
                    CSVLogDisplayItem i = new CSVLogDisplayItem(kvp.Key)
                    {
                        CSVLogDisplayValues = kvp.Where(v => v != CSVLogFile.FillerValue).ToList(),
                        SelectedCSVLogDisplayValue = CSVLogFile[kvp.Key].Where(v => v != CSVLogFile.FillerValue).ToList()
                    };

                    controller.LogDisplayItems.Add(i);
                }

                // The instruction text names the limit taken from
                // AggregateGraphViewController.MaximumDimensionValues. The stacked rows show the
                // log's name, creation date and units.
                controller.Root = new RootElement("Graph Data")
                {
                    TableViewUtilities.CreateMultilineElement(string.Format("Select up to {0} values to plot", AggregateGraphViewController.MaximumDimensionValues)),
                    new TableViewUtilities.StackPanelStyledElement()
                    {
                        new TableViewUtilities.KeyValueStyledStringElement("Name", CSVLogFile.DataLogName),
                        new TableViewUtilities.KeyValueStyledStringElement("Date",  CSVLogFile.PIDCreationDate.ToString()),
                        new TableViewUtilities.KeyValueStyledStringElement("Distance units", CSVLogFile.DistanceUnit.ToString()),
                        new TableViewUtilities.KeyValueStyledStringElement("Temperature units", CSVLogFile.TemperatureUnit.ToString()),
                        new TableViewUtilities.KeyValueStyledStringElement("Time units", CSVLogFile.TimeUnit.ToString()),
                    }
                    ,
                    new Section(){
                        new StyledStringElement("Plot Graphs With Values", () =>
                        {
                            // Plotting uses whatever selection the display items hold at the
                            // moment of the tap.
                            controller.PlotGraphs();
                        })
                        {
                            Accessory = UITableViewCellAccessory.DisclosureIndicator
                        }
                    }
                };

                UINavigationController nav = NavigationController;
                nav.PushViewController(controller, true);
            }
        }
        #endregion
    }
}

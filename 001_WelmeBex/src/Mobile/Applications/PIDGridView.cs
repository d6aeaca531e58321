/*
 * Shows live readings in a one-section table, with one row per reading key. Rows are created as
 * responses arrive, and the table reloads whenever a frame completes. The shared data object's
 * frame and response events are subscribed when the view appears or the app returns to the
 * foreground while it is shown, and dropped on disappear or on going to the background; isUpdating
 * keeps those subscriptions single. A Menu button opens a checklist of the current rows, and keys
 * left unchecked are dropped from the grid and ignored afterwards. Loading a new enhanced
 * diagnostic empties the grid and the removed keys. Starting updates, changing the selection and
 * reloading all go through alertPidsChanged.
 */
using System;
using System.Timers;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
    public class PIDGridView : BaseDialogViewController, IReadPIDs, IReadSensors
    {
        /// <summary>
        /// Rows in display order; the same objects are added to the root's only section, so this
        /// list and that section must change together.
        /// </summary>
        readonly List<GridElement> gridElements = new List<GridElement>();
        /// <summary>
        /// Captions the user switched off; responses for these keys are dropped until the
        /// configuration is reloaded.
        /// </summary>
        readonly HashSet<string> removedPidKeys = new HashSet<string>();
        /// <summary>
        /// True while the frame and response handlers are attached; it keeps appear, disappear and
        /// foreground changes from subscribing or unsubscribing twice.
        /// </summary>
        bool isUpdating;

        #region UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var menuButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Menu","Menu"), UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
            NavigationItem.SetRightBarButtonItem(menuButton, true);

            loadConfigurationAndCreateRoot();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            UIHelper.IsInForegroundValueChanged += UIHelper_IsInForegroundValueChanged;
            VehicleManagement.NewEnhancedDiagnosticLoaded += VehicleManagement_NewEnhancedDiagnosticLoaded;

            startPidUpdates();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            UIHelper.IsInForegroundValueChanged -= UIHelper_IsInForegroundValueChanged;
            VehicleManagement.NewEnhancedDiagnosticLoaded -= VehicleManagement_NewEnhancedDiagnosticLoaded;

            stopPidUpdates();
        }

        public override void DidReceiveMemoryWarning()
        {
            base.DidReceiveMemoryWarning();
        }

        #endregion

        #region Member Methods

        void startPidUpdates()
        {
            if (isUpdating)
                return;

            isUpdating = true;

            DorsaRioSharedDataObject.Instance.PIDFrameCompleted += HandlePIDFrameCompleted;
            DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += HandleNewPIDResponseArrived;

            alertPidsChanged();
        }

        void stopPidUpdates()
        {
            if (!isUpdating)
                return;

            isUpdating = false;

            DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= HandlePIDFrameCompleted;
            DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= HandleNewPIDResponseArrived;
        }

        void loadConfigurationAndCreateRoot()
        {
            // Both lists are emptied, so the grid starts blank and refills from responses, and
            // keys the user had removed show again.
            gridElements.Clear();
            removedPidKeys.Clear();

            createRoot();
        }

        void createRoot()
        {
            var section = new Section();
            foreach (var gridElement in gridElements)
                section.Add(gridElement);

            // Replacing Root rebuilds the table; the response handler adds rows to Root[0], so
            // this must stay the first and only section.
            Root = new RootElement(Title) { section };
        }

        void showConfigurePidsDialog()
        {
            // One switch per current row, all initially on, keyed by the row's caption.
            var pidElements = gridElements.Select(gridElement => new BooleanElement(gridElement.Caption, true)).ToList();

            var section = new Section();
            foreach (var pidElement in pidElements)
                section.Add(pidElement);

            var dialog = new CancelableMenuDialogViewController();
            dialog.Root = new RootElement(NSBundle.MainBundle.LocalizedString("Configure PIDs", "Configure PIDs")) { section };

            // The dialog's Menu button turns every switch back on and redraws.
            dialog.MenuClickedAction = () =>
            {
                foreach (var pidElement in pidElements)
                    pidElement.Value = true;

                dialog.ReloadData();
            };

            // On any close except Cancel, unchecked captions join removedPidKeys, their rows leave
            // gridElements and the root is rebuilt. For example, with rows RPM and Speed and Speed
            // unchecked, Speed goes into the set, its row disappears and later Speed responses are
            // ignored.
            dialog.ViewClosing += (s, e2) =>
            {
                if (dialog.Canceled)
                    return;

                foreach (var pidElement in pidElements)
                {
                    if (!pidElement.Value)
                        removedPidKeys.Add(pidElement.Caption);
                }

                gridElements.RemoveAll(gridElement => removedPidKeys.Contains(gridElement.Caption));

                createRoot();
                alertPidsChanged();
            };

            PresentViewController(new UINavigationController(dialog), true, null);
        }

        void refreshAllSections()
        {
            TableView.ReloadData();
        }

        #endregion

        #region Handlers

        void UIHelper_IsInForegroundValueChanged(object sender, BoolChangedEventArgs e)
        {
            // Going to the background stops updates and returning starts them; isUpdating turns
            // either call into a no-op when already in that state.
            if (e.NewValue)
                startPidUpdates();
            else
                stopPidUpdates();
        }

        void HandleMenuButtonClicked(object sender, EventArgs e)
        {
            showConfigurePidsDialog();
        }

        void HandlePIDFrameCompleted(object sender, PIDFrameCompletedEventArgs e)
        {
            InvokeOnMainThread(() => refreshAllSections());
        }

        void HandleNewPIDResponseArrived(object sender, PIDResponseEventArgs e)
        {
            InvokeOnMainThread(() =>
            {
                // Everything below runs on the main thread, so gridElements and the section are
                // only changed there. A response that arrives before Root exists, or for a removed
                // key, is dropped.
                if (Root == null || removedPidKeys.Contains(e.Key))
                    return;

                // The first response for a key makes its row and appends it to both the list and
                // the table section. Later responses only update the value and statistics, which
                // show when a completed frame reloads the table.
                var gridElement = gridElements.FirstOrDefault(element => element.Caption == e.Key);
                if (gridElement == null)
                {
                    gridElement = new GridElement(e.Key);
                    gridElements.Add(gridElement);
                    Root[0].Add(gridElement);
                }

                gridElement.SetValue(e.FormattedValue);
                gridElement.SetStatistics(e.Statistics);
            });
        }

        void VehicleManagement_NewEnhancedDiagnosticLoaded(object sender, EventArgs e)
        {
            InvokeOnMainThread(() =>
            {
                loadConfigurationAndCreateRoot();
                alertPidsChanged();
            });
        }

        void alertPidsChanged()
        {
            RequiredPIDsChanged.ProcInMainThread(DorsaRioSharedDataObject.Instance);
        }

        public event EventHandler RequiredPIDsChanged;

        protected void OnRequiredPIDsChanged(EventArgs e)
        {
            if (RequiredPIDsChanged != null)
                RequiredPIDsChanged(this, e);
        }

        public event EventHandler RequiredSensorsChanged; 

		protected void OnRequiredSensorsChanged(EventArgs e)
		{
            if (RequiredSensorsChanged != null)
                RequiredSensorsChanged(this, e);
        }
        #endregion

        /// <summary>
        /// A table row with the reading key as caption and the latest formatted value as detail,
        /// followed by the statistics text after two spaces when statistics are set.
        /// </summary>
        private class GridElement : Element, IDeletable
        {
            static readonly NSString gridCellKey = new NSString("PIDGridElement");

            string value = "";
            PIDStatistics statistics;

            public GridElement(string caption) : base(caption)
            {
                Deletable = true;
            }

            public bool Deletable { get; set; }

            public bool CanDelete
            {
                get { return Deletable; }
            }

            /// <summary>
            /// Takes the row out of its section, when it may be deleted.
            /// </summary>
            public bool Delete()
            {
                var section = Parent as Section;
                if (!CanDelete || section == null)
                    return false;

                section.Remove(section.Elements.IndexOf(this));
                return true;
            }

            protected override NSString CellKey
            {
                get { return gridCellKey; }
            }

            public override UITableViewCell GetCell(UITableView tv)
            {
                var cell = tv.DequeueReusableCell(CellKey) ?? new UITableViewCell(UITableViewCellStyle.Value1, CellKey);

                cell.TextLabel.Text = Caption;
                cell.DetailTextLabel.Text = statistics != null ? value + "  " + statistics : value;

                return cell;
            }

            public void SetValue(string value)
            {
                // Null is stored as an empty string, so the cell's detail text always has a value
                // to concatenate.
                this.value = value ?? "";
            }

            public void SetStatistics(PIDStatistics statistics)
            {
                this.statistics = statistics;
            }
        }
    }
}

/*
 * Lists the vehicle's trip meters in sections and always ends with a reset row. refreshTripMeters
 * first asks the vehicle to update its meters, then rebuilds Root. It adds a common section with
 * the main trip and barrel meters when they are marked ShowInMenu, a section for other meters
 * without a category, and one section per category in the order categories are first met. While
 * the view is visible, completed PID frames trigger a rebuild on the main thread, throttled by
 * DataRefreshManager's suggested refresh time. The reset row asks for confirmation, resets both
 * main meters and rebuilds.
 */
using System;
using System.Collections.Generic;

using WelmeBex.Utilities.Logging;
using WelmeBex.OBD2;

using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

using MonoTouch;
using Foundation;
using UIKit;
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications.Logs
{
    public class TripMeterView : BaseDialogViewController
    {
        #region BaseDialogViewController implementation
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            Style = UITableViewStyle.Grouped;

            AddMenuButton();
            Title = GetTranslation("tripmeter_title", "Trip Meter");

            // refreshRoot creates Root before refreshTripMeters clears and fills it.
            refreshRoot();
        }

        public override void ViewDidAppear(bool animated)
        {
            // The frame handler is attached only while the view is visible and removed in
            // ViewWillDisappear, so each appearance adds at most one subscription.
            if (Vehicle != null)
                Vehicle.PIDFrameCompleted += HandlePIDFrameCompleted;

            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            if (Vehicle != null)
                Vehicle.PIDFrameCompleted -= HandlePIDFrameCompleted;

            base.ViewWillDisappear(animated);
        }
        #endregion

        /// <summary>
        /// Assigns the vehicle and rebuilds at once, so the rows match the new vehicle.
        /// </summary>
        public void SetRoot(Vehicle vehicle)
        {
            Vehicle = vehicle;
            refreshRoot();
        }

        private void refreshRoot()
        {
            Root = new RootElement(GetTranslation("tripmeter_title", "Trip Meter"));
            refreshTripMeters();
        }

        private void refreshTripMeters()
        {
            // Meters are updated before the rows are built, so the captions read current values.
            UpdateTripMeters();

            Root.Clear();

            if (Vehicle != null)
            {
                Section allSection = new Section();
                Section commonSection = new Section();

                List<Section> categoryList = new List<Section>();

                if (Vehicle.TripMeter != null)
                {
                    if (Vehicle.TripMeter.ShowInMenu)
                    {
                        commonSection.Add(new TripMeterStringElement("Trip Meter", Vehicle.TripMeter));
                    }
                }
                if (Vehicle.BarrelMeter != null)
                {
                    if (Vehicle.BarrelMeter.ShowInMenu)
                    {
                        commonSection.Add(new TripMeterStringElement("Barrel Meter", Vehicle.BarrelMeter));
                    }
                }

                foreach (WelmeBex.Utilities.LoggableItem l in Vehicle.AvailableLoggableItems)
                {
                    // Only TripMeter items shown in the menu are listed here. The main trip and
                    // barrel meters are skipped because the common section already holds them.
                    if (l.ShowInMenu && l is WelmeBex.Utilities.TripMeter && ! l.Equals(Vehicle.TripMeter) && ! l.Equals(Vehicle.BarrelMeter))
                    {
                        TripMeterStringElement element = new TripMeterStringElement(l.Name, l as TripMeter);

                        // A null or empty category puts the meter in the uncategorized section.
                        if (string.IsNullOrEmpty(l.Category))
                        {
                            allSection.Add(element);
                        }
                        else
                        {
                            bool added = false;
                            // Sections are matched by caption with a linear search. Meters in
                            // categories "A", "B", "A" give section A with two rows, followed by
                            // section B with one.
                            foreach (Section s in categoryList)
                            {
                                if (s.Caption != null && s.Caption.Equals(l.Category))
                                {
                                    s.Add(element);
                                    added = true;
                                    break;
                                }
                            }

                            if (! added)
                            {
                                Section s = new Section(l.Category);
                                s.Add(element);
                                categoryList.Add(s);
                            }
                        }
                    }
                }

                // Empty sections are left out, so the order is common, then uncategorized, then
                // categories, each only if it has rows.
                if (commonSection.Count > 0)
                {
                    Root.Add(commonSection);
                }

                if (allSection.Count > 0)
                {
                    Root.Add(allSection);
                }

                foreach (Section s in categoryList)
                {
                    Root.Add(s);
                }
            }

            // The placeholder is added when there are no sections, which includes a null Vehicle,
            // or when the first section is empty.
            if ((Root.Count == 0) || (Root[0].Count == 0))
            {
                Section noParamsSection = new Section();
                noParamsSection.Add(new StyledStringElement(GetTranslation("common_noparms", "No Parameters")) { Alignment = UITextAlignment.Center });
                Root.Add(noParamsSection);
            }

            // The reset row is added even without a vehicle. Its action then resets nothing but
            // still rebuilds.
            Section resetSection = new Section();
            resetSection.Add(new TripMeterResetStringElement(Vehicle, refreshTripMeters) { BackgroundColor = TableViewUtilities.EmptyListColor });

            Root.Add(resetSection);
        }

        /// <summary>
        /// Counts the vehicle's trip meters up to now.
        /// </summary>
        private void UpdateTripMeters()
        {
            if (Vehicle != null)
            {
                Vehicle.UpdateTripMeters();
            }
        }

        /// <summary>
        /// Refresh marks the element as refreshing, runs setup, and reloads the cell only if the
        /// element's immediate root is the same before and after setup. It then always schedules a
        /// one-second timer that calls Refresh again while IsViewLoaded holds.
        /// </summary>
        internal abstract class TripMeterStringElementBase : StyledAppearanceStringElement
        {
            public void Refresh()
            {
                Refreshing = true;
                try
                {
                    RootElement rootELement = GetImmediateRootElement();
                    setup();

                    RootElement newRoot = GetImmediateRootElement();
                    if (rootELement == newRoot)
                    {
                        ReloadCell();
                    }
                }
                finally
                {
                    // queue the refresh again
                    UpdateTimer = NSTimer.CreateScheduledTimer(1.0f, delegate
                    {
                        UpdateTimer = null;
                        if (! IsViewLoaded)
                        {
                            return;
                        }
                        Refresh();
                    });
                    Refreshing = false;
                }
            }
        }

        private void HandlePIDFrameCompleted(object sender, PIDFrameCompletedEventArgs e)
        {
            // The rebuild changes table elements, so it is marshalled to the main thread.
            InvokeOnMainThread(delegate
            {
                // throttle the reload events to only update when the view is actually displayed
                if (IsViewLoaded && DateTime.Now.Subtract(DataRefreshManager.SuggestedRefreshTime).TotalMilliseconds > 0)
                {
                    // reset the suggested refresh time
                    DataRefreshManager.ResetSuggestedRefresh();

                    refreshTripMeters();
                }
            });
        }

        internal static void ResetTripMeter(Action resetMeter, Action refreshTripMeter)
        {
            ResetMeter(resetMeter, refreshTripMeter, GetTranslation("tripmeter_reset_prompt_title", "Reset Trip Meter"),
                GetTranslation("tripmeter_reset_prompt_title", "Are you sure you want to reset the Trip Meter?"));
        }

        internal static void ResetMeter(Action resetMeter, Action refreshTripMeter, string promptTitle, string promptMessage)
        {
            UIAlertView alert = new UIAlertView(promptTitle,
                promptMessage,
                null,
                GetTranslation("common_no", "No"),
                GetTranslation("common_yes", "Yes"));

            alert.Dismissed += delegate(object sender, UIButtonEventArgs e)
            {
                // Index 0 is "No", so only "Yes" (index 1) runs the reset and the rebuild.
                if (e.ButtonIndex == 1)
                {
                    resetMeter();

                    // The suggested refresh time is reset before the rebuild, alongside the
                    // rebuild that PID frames trigger.
                    DataRefreshManager.ResetSuggestedRefresh();
                    refreshTripMeter();
                }
            };

            alert.Show();
        }

        /// <summary>
        /// Row that resets both main meters. It keeps the vehicle and the rebuild callback it was
        /// given.
        /// </summary>
        internal class TripMeterResetStringElement : StyledAppearanceStringElement
        {
            private readonly Vehicle vehicle;
            private readonly Action refreshTripMeters;

            public TripMeterResetStringElement(Vehicle vehicle, Action refreshTripMeters)
            {
                this.vehicle = vehicle;
                this.refreshTripMeters = refreshTripMeters;

                Caption = "Reset Trip Meter";
                Tapped += resetTripMeter;
            }

            private void resetTripMeter()
            {
                TripMeterView.ResetTripMeter(delegate
                {
                    // With a null vehicle nothing is reset, but the refresh callback still runs
                    // after confirmation.
                    if (vehicle != null)
                    {
                        vehicle.ResetTripMeter();
                        vehicle.ResetBarrelMeter();
                    }
                }, delegate
                {
                    refreshTripMeters();
                });
            }
        }
    }
}

/*
 * Hosts the performance page. It builds a PerformanceMainView and sizes it between the navigation
 * bar and the toolbar. While the page is visible, a background thread wakes about every 200 ms
 * and, on the main thread, pulls cached values for the view's required PIDs and pushes them into
 * the view. ViewWillAppear starts that thread and ViewWillDisappear stops it, and the same calls
 * add and remove the PID-response handler that tracks dashboard min/max values. Connection events
 * retitle the page, reset gauges, ask Bluetooth assist to reconnect, and show or hide a reconnect
 * overlay. The main thread and the drawing thread coordinate through two volatile flags.
 */
using System;
using System.Linq;
using System.Threading;

using Foundation;
using UIKit;
using CoreGraphics;
using CoreAnimation;

using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using SolutionAssembly=WelmeBex.Utilities.SolutionAssembly;

namespace WelmeBex.Mobile.Applications
{
    internal partial class PerformanceViewController : UIViewController, IReadPIDs, IShowContentsButton
    {
        /// <summary>
        /// Set to 900 once by the static constructor.
        /// </summary>
        public static readonly float PageFrameHeight;

        private Thread gaugeDrawingThread;
        /// <summary>
        /// Written on the main thread and polled by the drawing thread on each pass; volatile, so
        /// the loop sees a new value instead of a cached one. Setting it to true makes
        /// drawingThreadRun return at its next check, within about one 200 ms sleep.
        /// </summary>
        private volatile bool stopDrawingThread;
        /// <summary>
        /// Set while the app is in the background. The drawing loop keeps sleeping in 200 ms steps
        /// but skips drawing until the flag is cleared.
        /// </summary>
        private volatile bool pauseDrawingThread;

        private PerformanceMainView mainView;

        private UIColor defaultNavigationBarBarTintColor;
        private UIColor defaultNavigationBarTintColor;

        private UIView reconnectOverlayView;

        /// <summary>
        /// When true, PID responses for the view's active dashboard item feed the min/max readouts,
        /// and going to the background clears them.
        /// </summary>
        private bool isDashboardViewActive;

        /// <summary>
        /// Connection id seen last. HandleConnectionChanged compares it with the current id, so
        /// min/max indicators are cleared only when a new connection replaces the old one, not on
        /// every change event.
        /// </summary>
        private int lastConnectionId;

        /// <summary>
        /// One-shot flag. It starts true when the user has not chosen to hide the warning, and it
        /// is cleared once the warning dialog is shown or the view disappears, so the dialog
        /// appears at most once per appearance.
        /// </summary>
        private bool displayWarning;

        public PerformanceViewController()
            : base()
        {
        }

        public override void DidReceiveMemoryWarning()
        {
            // Releases the view if it doesn't have a superview.
            base.DidReceiveMemoryWarning();
        }
        
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            View.BackgroundColor = Colors.MainBackground;

            // Created with the full bounds here; layoutPages sets the real frame once the bar
            // heights are known.
            mainView = new PerformanceMainView(View.Bounds, NavigationController);

            // add the "page layout" view
            View.AddSubview(mainView);

            // Recording the id now means a later HandleConnectionChanged for the same connection
            // does not clear min/max values.
            lastConnectionId = WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.CurrentConnectionId;

            // Foreground and connection events are subscribed once per load. The PID-response
            // handler is different: it is added and removed together with the drawing thread.
            UIHelper.IsInForegroundValueChanged += UIHelper_IsInForegroundValueChanged;
            WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.ConnectionChanged += HandleConnectionChanged;
            WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.ConnectionStatusDetailsChanged += HandleConnectionStatusDetailsChanged;
        }

        public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
        {
            base.DidRotate(fromInterfaceOrientation);
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            // Lays out before the drawing thread starts, so the first draw uses the final frame.
            layoutPages();

            setDefaultNavigationBarColors();

            // The stored key means "don't display next time", so it is inverted. A stored false,
            // or no value (which NSUserDefaults reads as false), leaves the warning enabled.
            displayWarning = !NSUserDefaults.StandardUserDefaults.BoolForKey(AppDelegate.Warning_DontDisplayNextTime);

            // Also subscribes the PID-response handler. If a thread still exists, it is killed and
            // restarted instead.
            startDrawingThread();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            // Stopping the thread also removes the PID-response handler, so dashboard min/max stop
            // updating while the page is hidden.
            killDrawingThread();

            // Keeps a status event from popping the warning dialog while the page is not shown;
            // ViewWillAppear reads the preference again.
            displayWarning = false;

            hideReconnectOverlay();
        }

        public override void ViewWillLayoutSubviews()
        {
            base.ViewWillLayoutSubviews();

            layoutPages();
        }

        void layoutPages()
        {
            // UIKit frames are read and set here, so the work runs through InvokeOnMainThread.
            InvokeOnMainThread(() =>
                {
                    // Example: a 44-point navigation bar under a 20-point status bar gives
                    // topMargin 64.
                    nfloat topMargin = NavigationController.NavigationBar.Frame.Size.Height + UIApplication.SharedApplication.StatusBarFrame.Size.Height;

                    // The main view gets what remains between the bars. With a 568-point view,
                    // topMargin 64 and a 44-point toolbar, it is 568 - 64 - 44 = 460 points tall,
                    // starting at y 64.
                    mainView.SetValidFrame(new CGRect(0, topMargin, View.Bounds.Size.Width,
                        View.Bounds.Size.Height - topMargin - NavigationController.Toolbar.Frame.Size.Height));

                    // When the overlay exists it covers the whole controller view, so it follows
                    // rotations and size changes.
                    if (reconnectOverlayView != null)
                    {
                        reconnectOverlayView.Frame = View.Bounds;
                    }
                });
        }

        #region Pausing, killing, starting the drawing thread
        /// <summary>
        /// Starts the gauge refresh thread and hooks up the PID-response handler. The stop flag is
        /// cleared before Start, so the new loop does not exit at once because a previous kill had
        /// set it.
        /// </summary>
        private void startDrawingThread()
        {
            // A thread already exists. On the main thread, the old one is stopped and this method
            // runs again, and the return prevents a second thread from being created here on top
            // of the old one.
            if (gaugeDrawingThread != null)
            {
                InvokeOnMainThread(() =>
                    {
                        killDrawingThread();

                        startDrawingThread();
                    });

                return;
            }

            gaugeDrawingThread = new Thread(drawingThreadRun);

            stopDrawingThread = false;

            gaugeDrawingThread.Start();

            // Subscribed together with the thread start. killDrawingThread removes it;
            // HandleConnectionStatusDetailsChanged removes it and adds it back only while a thread
            // exists.
            WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.PIDMonitor.NewPIDResponseArrived += PIDMonitor_NewPIDResponseArrived;
        }

        /// <summary>
        /// Sets the stop flag, drops the PID-response handler, then waits for the thread to end for
        /// at most about 500 ms. The field is cleared either way, so a thread still running is
        /// released while its flag tells it to return.
        /// </summary>
        private void killDrawingThread()
        {
            // kill the old thread if there is one
            stopDrawingThread = true;

            WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.PIDMonitor.NewPIDResponseArrived -= PIDMonitor_NewPIDResponseArrived;

            // wait for it to stop, giving up after 500 ms
            if (gaugeDrawingThread != null)
            {
                // retries counts passes of the wait loop, and timeLapsed is when the wait began.
                var retries = 0;
                var timeLapsed = DateTime.Now;

                while (gaugeDrawingThread.IsAlive)
                {
                    // The first two passes sleep 10 ms each. From the third pass on, the loop only
                    // checks the elapsed time, so it repeats without sleeping until the thread
                    // exits or more than 500 ms have passed since the wait began.
                    if (++retries < 3)
                    {
                        Thread.Sleep(10);

                        continue;
                    }

                    if ((DateTime.Now - timeLapsed).TotalMilliseconds > 500)
                    {
                        break;
                    }
                }
            }

            // Cleared even if the thread outlived the wait, which lets startDrawingThread create a
            // fresh thread next time.
            gaugeDrawingThread = null;
        }

        /// <summary>
        /// Body of the drawing thread. Each pass checks the stop flag and sleeps 200 ms. Then,
        /// unless drawing is paused, the view is not loaded or the app is in the background, it
        /// posts one refresh to the main thread. That refresh shows a placeholder reset without a
        /// connection; otherwise it pushes cached values for the view's required items into the
        /// view. The loop returns only through the stop flag.
        /// </summary>
        private void drawingThreadRun()
        {
            while (true)
            {
                // The stop flag is checked at the top of each pass and again after the sleep, so a
                // stop request skips the pending draw.
                if (stopDrawingThread)
                {
                    return;
                }

                // once every 200 ms (roughly 5 fps) is enough for the gauges
                Thread.Sleep(200);

                if (!pauseDrawingThread)
                {
                    // only draw while the view is loaded and the application is in the foreground
                    if (!stopDrawingThread && IsViewLoaded && UIHelper.IsInForeground)
                    {
                        // InvokeOnMainThread blocks this thread until the block finishes, so
                        // refreshes do not overlap, and each 200 ms sleep comes on top of the
                        // block's run time.
                        InvokeOnMainThread(() =>
                        {
                            // no data, just draw some placeholder questions
                            if (!Performance.IsConnectionEstablished() && !Performance.IsConnectionAttemptEstablishing())
                            {
                                // Neither connected nor trying to connect: the view shows its
                                // reset state and no values are read.
                                mainView.Reset();
                                return;
                            }

                            // The same list drives both the cache update and the values drawn, so
                            // the cache is refreshed just before it is read.
                            var itemsToRefresh = mainView.RequiredPIDs;

                            Performance.PIDMonitor.UpdateCachedValues(itemsToRefresh);
                            // Each required item is cast to DashboardItem and converted to the
                            // current units. Items whose conversion gives no PID item (Item1 null)
                            // are left out, so SetDrawValue is not called for them. The query is
                            // deferred and runs inside the ForEach below.
                            var refreshDashboardItems = (from item in itemsToRefresh
                                                         let value = ((DashboardItem)item).GetPIDItemValueInCurrentUnits()
                                                         where value.Item1 != null
                                                         select new { Item = item, PIDItem = value.Item1 }
                                );

                            refreshDashboardItems.ForEach((item) =>
                            {
                                mainView.SetDrawValue(item.Item, item.PIDItem);
                            });
                        });
                            
                        continue;
                    }
                }
            }
        }
        #endregion Pausing, killing, starting the drawing thread

        /// <summary>
        /// Builds the overlay once and keeps it until hideReconnectOverlay removes it; later calls
        /// only refresh the network activity indicator.
        /// </summary>
        private void showReconnectOverlay()
        {
            if (reconnectOverlayView == null)
            {
                reconnectOverlayView = new UIView(View.Bounds);
                reconnectOverlayView.BackgroundColor = Colors.ReconnectBackgroundOverlay;
                View.AddSubview(reconnectOverlayView);

                // Example: on a 320 x 568 view the Send Log button is 240 points wide and 1.2
                // label heights tall, centred at (160, 426). The message label is centred at (160,
                // 284), above it.
                var sendLogButton = new UIButton(new CGRect(0, 0, reconnectOverlayView.Bounds.Width * 3 / 4, mainView.LabelHeight * 1.2f));
                sendLogButton.Layer.CornerRadius = 5;
                sendLogButton.Center = new CGPoint(View.Bounds.Width / 2, View.Bounds.Height * 3 / 4);
                sendLogButton.SetTitle(Strings.StringKeys.SendPerformanceLogButtonTitle.LocalizedValue(), UIControlState.Normal);
                sendLogButton.BackgroundColor = Colors.OrangeBackground;
                sendLogButton.Font = Fonts.MainFeaturePerformanceReconnectButton;
                sendLogButton.TouchUpInside += (sender, e) =>
                    {
                        // Opens the log of the last active connection, presented from this
                        // controller.
                        PerformanceLogEditingMethods.ReviewLastActiveConnectionLog(this);
                    };

                reconnectOverlayView.AddSubview(sendLogButton);

                var reconnectLabel = new UILabel(new CGRect(0, 0, reconnectOverlayView.Bounds.Width,
                    mainView.LabelHeight));
                reconnectLabel.TextAlignment = UITextAlignment.Center;
                reconnectLabel.Center = new CGPoint(View.Bounds.Width / 2, View.Bounds.Height / 2);
                // With Bluetooth assist the message is a fixed English string; otherwise it is the
                // localized connection-attempt message.
                reconnectLabel.Text = Settings.BluetoothAssist ?
                    "Attempting to connect to the OBDII interface..." : Strings.StringKeys.ELMConnectionAttemptingToConnectMessage.LocalizedValue();
                reconnectLabel.TextColor = Colors.White;
                reconnectLabel.BackgroundColor = UIColor.Clear;
                reconnectLabel.LineBreakMode = UILineBreakMode.Clip;
                reconnectLabel.AdjustsFontSizeToFitWidth = true;
                reconnectLabel.Font = Fonts.MainFeaturePerformanceReconnect;

                reconnectOverlayView.AddSubview(reconnectLabel);
            }

            // The activity indicator stays visible while the main view's readiness is at or below
            // the minimum ready state.
            UIHelper.SetNetworkActivityIndicatorVisibleOrHidden(mainView.ConnectionReadyState <= WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.MinimumConnectionReadyState);
        }

        /// <summary>
        /// Does nothing when no overlay exists. Otherwise it removes the overlay and clears the
        /// field, so showReconnectOverlay builds a new one next time.
        /// </summary>
        private void hideReconnectOverlay()
        {
            if (reconnectOverlayView == null)
            {
                return;
            }

            reconnectOverlayView.RemoveFromSuperview();

            reconnectOverlayView = null;
        }

        private void resetAllDashboardMinMaxGaugeIndicators()
        {
            if (mainView != null)
            {
                mainView.ResetAllMinMaxGaugeIndicators();
            }
        }

        #region Event handlers
        private void UIHelper_IsInForegroundValueChanged(object sender, BoolChangedEventArgs e)
        {
            // Going to the background sets the pause flag and coming back clears it; the thread
            // itself keeps running.
            pauseDrawingThread = !e.NewValue;

            // if were dashboard mode and going to the background, clear min maxes
            if (isDashboardViewActive && !e.NewValue)
            {
                resetAllDashboardMinMaxGaugeIndicators();
            }
        }

        /// <summary>
        /// Handles each PID response while subscribed. Values whose default unit is one of the
        /// listed types are converted to the current units first; other types are used as received.
        /// For the dashboard's active PID, the response updates the running minimum and maximum,
        /// and both are sent to the view on the main thread, formatted with their units and
        /// descriptions.
        /// </summary>
        private void PIDMonitor_NewPIDResponseArrived(object sender, PIDResponseEventArgs e)
        {
            var adjusted = e.PIDItem;

            switch (adjusted.Equation.DefaultUnit.UnitType)
            {
                case UnitType.AirFuelRatio:
                case UnitType.Amperage:
                case UnitType.ConcentrationMass:
                case UnitType.Duration:
                case UnitType.Force:
                case UnitType.Length:
                case UnitType.Ratio:
                case UnitType.Speed:
                case UnitType.Temperature:
                case UnitType.Voltage:
                    {       
                        adjusted = adjusted.GetPIDItemValueInCurrentUnits().Item1;
                    }
                    break;
            }

            // A conversion that yields no item leaves null here, and such a response changes
            // nothing.
            if (adjusted == null)
            {
                return;
            }

            // if were in dashboard mode, handle min/maxes
            if (isDashboardViewActive && PIDEquation.PIDForDashboardItem(mainView.ActiveDashboardItem) == e.PIDItem.Equation.PID)
            {
                // The view holds the running min/max between responses. A null means no value
                // since the last reset, so the first response becomes both. Example: with min 40
                // and max 70, a response of 75 raises the max to 75 and leaves the min at 40.
                var minValue = mainView.MinValue;
                var maxValue = mainView.MaxValue;

                if (maxValue == null)
                {
                    maxValue = adjusted;
                }
                else
                {
                    // The comparisons are strict, so an equal value keeps the earlier item.
                    var newMax = adjusted.Response > maxValue.Response;

                    if (newMax)
                    {
                        maxValue = adjusted;
                    }
                }

                if (minValue == null)
                {
                    minValue = adjusted;
                }
                else
                {
                    var newMin = adjusted.Response < minValue.Response;

                    if (newMin)
                    {
                        minValue = adjusted;
                    }
                }

                mainView.MinValue = minValue;
                mainView.MaxValue = maxValue;

                // The first tuple is the minimum and the second the maximum; each pairs the
                // formatted value and unit with the equation's description.
                var tupleTexts = new Tuple<string, string>[]
                    {
                        Tuple.Create(String.Format(Strings.StringKeys.PerformanceReceivedTemplateText.LocalizedValue(), minValue.Response,
                        minValue.Equation.UnitAbbreviation), minValue.Equation.Description),
                        Tuple.Create(String.Format(Strings.StringKeys.PerformanceReceivedTemplateText.LocalizedValue(), maxValue.Response,
                        maxValue.Equation.UnitAbbreviation), maxValue.Equation.Description)
                    };

                // Only the view update is posted to the main thread; the min/max values are
                // computed on the thread that raised the event.
                InvokeOnMainThread(() =>
                {
                    mainView.SetMinMaxGaugeValues(tupleTexts);
                });
            }
        }

        /// <summary>
        /// Retitles the page after a connection change, and clears min/max only when the connection
        /// id differs from the one seen last.
        /// </summary>
        private void HandleConnectionChanged(object sender, EventArgs e)
        {
            InvokeOnMainThread(() =>
            {
                RemoveContentsButton();

                // The first active feature wins, in this order: quarter mile, then speed/distance,
                // then MPG (the EPA or the standard title, chosen by Settings.MPGType), and
                // dashboard when none of them is active.
                var title = mainView.IsActiveFeatureQuarterMile ? Strings.StringKeys.PerformanceViewQuarterMileFeaturesTitle :
                    mainView.IsActiveFeatureSpeedDistance ? Strings.StringKeys.PerformanceViewSpeedDistanceFeaturesTitle :
                        mainView.IsActiveFeatureMPG ? (Settings.MPGType == MPGEquationType.EPA ? Strings.StringKeys.PerformanceViewMPGEPAFeaturesTitle :
                            Strings.StringKeys.PerformanceViewMPGFeaturesTitle) :
                            Strings.StringKeys.PerformanceViewDashboardFeaturesTitle;

                NavigationItem.Title = title.LocalizedValue();
            });

            // The same id means the event did not replace the connection, so min/max values are
            // kept.
            if (lastConnectionId != WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.CurrentConnectionId)
            {
                lastConnectionId = WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.CurrentConnectionId;

                resetAllDashboardMinMaxGaugeIndicators();
            }
        }

        /// <summary>
        /// Reacts to each connection status update. On the main thread it refreshes readiness in
        /// the view and may show the one-shot warning. It then re-subscribes the PID handler,
        /// resets run-related views on an unknown state, asks Bluetooth assist to reconnect when
        /// readiness falls too low, and shows or hides the reconnect overlay.
        /// </summary>
        private void HandleConnectionStatusDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
        {
            InvokeOnMainThread(() =>
            {
                UIHelper.SetNetworkActivityIndicatorVisibleOrHidden(ConnectionMethods.IsConnecting);

                if (mainView != null)
                {
                    mainView.RemoveContentsButton();

                    mainView.SetOverallConnectionReadiness(e.ConnectionReadyState);

                    // The warning is shown only for a direct connection that reports ready. The
                    // flag is cleared first, so later status events do not repeat it.
                    if (WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.ConnectionEstablishedDirectly)
                    {
                        if (displayWarning && WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.ConnectionStatus.IsReady())
                        {
                            displayWarning = false;

                            if (mainView != null)
                            {
                                mainView.ShowWarningDialog();
                            }
                        }
                    }
                }
            });

            // start over
            WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.PIDMonitor.NewPIDResponseArrived -= PIDMonitor_NewPIDResponseArrived;
            // Removing before adding leaves at most one subscription from this path; without a
            // drawing thread the handler stays removed.
            if (gaugeDrawingThread != null)
                WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.PIDMonitor.NewPIDResponseArrived += PIDMonitor_NewPIDResponseArrived;

            // On an unknown state, heat gauges are reset directly, while quarter-mile results and
            // lag gauges are reset inside a main-thread block. Each lookup gives null when the
            // active page has no such component.
            if (e.ConnectionReadyState == WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.UnknownConnectionState)
            {
                var heatGauges = PerformanceMainView.FindHeatGauges(mainView.ActivePage);
                var dashboardGauges = PerformanceMainView.FindDashboardGauges(mainView.ActivePage);
                var quarterMileResults = PerformanceMainView.FindQuarterMileResults(mainView.ActivePage);
                var lagGauges = PerformanceMainView.FindLagGauges(mainView.ActivePage);

                if (heatGauges != null)
                {
                    heatGauges.Reset();
                }

                InvokeOnMainThread(() =>
                    {
                        if (quarterMileResults != null)
                        {
                            quarterMileResults.Reset();
                        }

                        if (lagGauges != null)
                        {
                            lagGauges.Reset();
                        }
                    });
            }

            if (Settings.BluetoothAssist)
            {
                // Below the lower threshold, the current connection id is recorded first and the
                // last device is then asked to reconnect.
                if (e.ConnectionReadyState < WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.BelowMinimumConnectionReadyState)
                {
                    lastConnectionId = WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.CurrentConnectionId;

                    BTERMManager.Instance.AttemptReconnectLastDevice(true);
                }
            }

            // At or above the minimum, the overlay goes away. Below it, the overlay is shown only
            // if the view's own readiness is also at or below the minimum.
            if (e.ConnectionReadyState >= WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.MinimumConnectionReadyState)
            {
                hideReconnectOverlay();
            }
            else if (mainView != null && mainView.ConnectionReadyState <= WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.MinimumConnectionReadyState)
            {
                showReconnectOverlay();
            }
        }
        #endregion Event handlers

        #region IReadPIDs implementation
        /// <summary>
        /// PIDs of the main view's required items, or an empty array when the view or its list is
        /// missing, so callers never get null.
        /// </summary>
        public PID[] RequiredPIDs
        {
            get
            {
                return mainView != null && mainView.RequiredPIDs != null ? mainView.RequiredPIDs.Select((item) => item.PID).ToArray() : new PID[] { };
            }
        }

        public event EventHandler
            RequiredPIDsChanged;
        protected void OnRequiredPIDsChanged(EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null reference.
            var handler = RequiredPIDsChanged;
            if (handler != null)
                handler(this, e);
        }
        #endregion IReadPIDs implementation

        #region IShowContentsButton implementation
        /// <summary>
        /// An existing right bar button is kept, so only the first button offered after
        /// RemoveContentsButton is shown.
        /// </summary>
        public void AddContentsButton(UIBarButtonItem button)
        {
            if (NavigationItem.RightBarButtonItem == null)
            {
                NavigationItem.RightBarButtonItem = button;
            }
        }

        public void RemoveContentsButton()
        {
            NavigationItem.RightBarButtonItem = null;
        }
        #endregion IShowContentsButton implementation

        /// <summary>
        /// Runs once before the type is first used; it sets PageFrameHeight and nothing else.
        /// </summary>
        static PerformanceViewController()
        {
            PageFrameHeight = 900;
        }
    }
}

/*
 * Runs the delta-speed timing screen around a DeltaSpeedTimer kept in TimeSpanTimer. Timer events
 * update the labels through InvokeOnMainThread, and the last and fastest times are kept in
 * OBDSession.RecordedTimes. A run starts in StartRunButton_TouchUpInside, which subscribes, starts
 * the timer and hides the other controls. It ends either in HandleRunCompleted, which shows the
 * end speed and restores the controls, or in HandleStopRunButtonTouchUpInside, which stops the
 * timer and calls Reset. Handlers are removed before they are added, so each stays attached once,
 * and the layout splits Frame.Width into thirds with TitleLabelHeight as the row height.
 */
using System;
using System.Globalization;
using UIKit;
using MonoTouch.Dialog;
using CoreAnimation;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public partial class DeltaSpeedView : PerformanceFeatureTimerView
    {
        /// <summary>
        /// Each call builds a new DeltaSpeedTimer, so the screen starts with a timer that has not
        /// run yet.
        /// </summary>
        public void Enable() {
            createDeltaSpeedTimer();
        }

        /// <summary>
        /// Only the handlers are detached; TimeSpanTimer keeps its timer, so a later start still
        /// has one to subscribe to and start.
        /// </summary>
        public void Disable() {
            disposeDeltaSpeedTimer();
        }

        private void createDeltaSpeedTimer() {
            TimeSpanTimer = new DeltaSpeedTimer();

            // ThresholdReached is subscribed through a DeltaSpeedTimer cast; the other three
            // events come from TimeSpanTimer as declared.
            TimeSpanTimer.RunCompleted += HandleRunCompleted;
            ((DeltaSpeedTimer)TimeSpanTimer).ThresholdReached += HandleSpeedThresholdReached;
            TimeSpanTimer.TimerUpdated += HandleTimerUpdated;
            TimeSpanTimer.StatusUpdated += HandlePerformanceTimerStatusUpdated;
        }

        /// <summary>
        /// Every label and button change goes through InvokeOnMainThread, so it runs on the UI
        /// thread whichever thread raises the event.
        /// </summary>
        void HandleRunCompleted(object sender, RunCompletedEventArgs e) {
            InvokeOnMainThread(() => {
                // StopCondition is the end speed, treated as km/h. Metric shows at most two
                // decimals (96.5 shows as "96.5"), and imperial converts with KPHtoMPH and always
                // shows one decimal.
                double endSpeed = (double)e.StopCondition;
                string endSpeedText = null;

                if (this.UnitSystem == UnitSystem.Metric)
                    endSpeedText = string.Format(CultureInfo.CurrentCulture, "{0:0.##}", endSpeed);
                else
                    endSpeedText = string.Format(CultureInfo.CurrentCulture, "{0:0.0}", endSpeed.KPHtoMPH());

                resultsView1Value1.Text = endSpeedText;

                // Hides every results subview, including the label just written;
                // UpdateButtonFrames below makes them visible again.
                foreach (UIView view in resultsBorderView.Subviews) {
                    view.Hidden = true;
                }

                // Brings back the controls that StartRunButton_TouchUpInside hid for the run.
                EditButton.Enabled = true;
                EditButton.Hidden = false;

                MainWindowMenu.AccelerationButton.Hidden = false;
                MainWindowMenu.AccelerationTimesButton.Hidden = false;

                QuarterMileViewButton.Enabled = true;
                QuarterMileViewButton.Hidden = false;

                // UpdateButtonFrames also moves every results subview to one origin and unhides
                // it, which undoes the hide above.
                UpdateButtonFrames();

                // Rewrites all three value labels from the stored last and fastest times, so the
                // end speed written above is replaced.
                loadLastAndFastestTimes();

                // The session id set here is what allows HandleSpeedThresholdReached to store a
                // performance test.
                currentRunSessionId = IOSUtilities.CurrentUUID;

                // The elapsed seconds are stored as a string in the current culture, together with
                // today's short date and the same UUID.
                OBDSession.UnitOfWork.AccelRepository.AddAccelTime(AccelType.Speed, TimeSpanTimer.ElapsedSeconds.ToString(CultureInfo.CurrentCulture), DateTime.Today.ToShortDateString(), IOSUtilities.CurrentUUID);

                // The times table opens after a run only with iOS settings, only when its option
                // is on and the graph option is off; the menu handler is called directly with null
                // arguments.
                IOSSettings iOSSettings = Settings as IOSSettings;

                if (iOSSettings != null)
                {
                    if (Settings.AccelSettings.OpenShowTimeTableAfterRun && !Settings.AccelSettings.OpenGraphViewAfterRun)
                        MainWindowMenu.AccelerationTimesButton_TouchUpInside(null, null);
                }
            });
        }

        /// <summary>
        /// The triggering args are read before the work moves to the main thread; when they are not
        /// ElapsedTimeEventArgs, the fastest label is left as it was.
        /// </summary>
        void HandleSpeedThresholdReached(object sender, ThresholdReachedEventArgs e)
        {
            ElapsedTimeEventArgs args = e.TriggeringEventArgs as ElapsedTimeEventArgs;

            InvokeOnMainThread(() => {
                string endTimeString = null;

                if (args != null)
                {
                    // EndValue is shown with two decimals, so 4.567 becomes "4.57".
                    double endTime = (double)((DeltaSpeedTimer)TimeSpanTimer).EndValue;

                    endTimeString = string.Format(CultureInfo.CurrentCulture, "{0:0.00}", endTime);

                    // A performance test is stored only once HandleRunCompleted has set a session
                    // id; the constant 2 is passed as it stands.
                    if(this.currentRunSessionId != null)
                        OBDSession.UnitOfWork.PerformanceTestRepository.AddPerformanceTest((DeltaSpeedTimer)TimeSpanTimer, WelmeBex.OBD2.OBDSession.UnitOfWork.PerformanceTestRepository.DataProvider, 2, this.currentRunSessionId);

                    resultsView2Value1.Text = endTimeString;
                }
            });
        }

        /// <summary>
        /// Writes the speed text the event already carries and clears the time label, which
        /// updateDeltaTime then fills with the elapsed seconds.
        /// </summary>
        private void HandleTimerUpdated(object sender, ElapsedTimeEventArgs e) {
            InvokeOnMainThread(() => {
                if (this.UnitSystem == UnitSystem.Metric)
                {
                    resultsView1Value1.Text = e.CurrentSpeedString;
                    resultsView1Value2.Text = null;
                }
                else
                {
                    resultsView1Value1.Text = e.CurrentSpeedString;
                    resultsView1Value2.Text = null;
                }

                updateDeltaTime(e.ElapsedSeconds);
            });
        }

        /// <summary>
        /// Returns quietly when there is no timer. Otherwise it detaches the four handlers and
        /// keeps the timer object.
        /// </summary>
        private void disposeDeltaSpeedTimer () {
            if (TimeSpanTimer == null)
                return;

            TimeSpanTimer.RunCompleted -= HandleRunCompleted;
            ((DeltaSpeedTimer)TimeSpanTimer).ThresholdReached -= HandleSpeedThresholdReached;
            TimeSpanTimer.TimerUpdated -= HandleTimerUpdated;
            TimeSpanTimer.StatusUpdated -= HandlePerformanceTimerStatusUpdated;
        }

        /// <summary>
        /// The title shows the configuration name only when TimeSpanTimer and its configuration
        /// exist; otherwise the label keeps its earlier text.
        /// </summary>
        protected void CreateTitleLabel()
        {
            setTitleLabelText();

            titleLabel.BackgroundColor = UIColor.FromRGB(12, 54, 113);
            // 10-point margins on both sides, so a 320-wide frame gives a label 300 wide at x 10.
            titleLabel.Frame = new CoreGraphics.CGRect(10, 10, this.Frame.Width - 20, TitleLabelHeight);
            titleLabel.TextColor = UIColor.White;
            titleLabel.Layer.CornerRadius = 5;
            titleLabel.TextAlignment = UITextAlignment.Center;
            titleLabel.Font = IOSUtilities.GetDefaultFontWithSize(23);
            titleLabel.AdjustsFontSizeToFitWidth = true;
            titleLabel.Lines = 1;
            titleLabel.ClipsToBounds = true;
            titleLabel.LineBreakMode = UILineBreakMode.Clip;

            AddSubview(titleLabel);
        }

        /// <summary>
        /// Does nothing when there is no timer or no configuration.
        /// </summary>
        private void setTitleLabelText() {
            if(TimeSpanTimer != null && TimeSpanTimer.Configuration != null)
                titleLabel.Text = TimeSpanTimer.Configuration.ConfigurationName;
        }

        /// <summary>
        /// Row 1 holds two key/value pairs side by side and row 2 holds one pair; their frames are
        /// set later by updateResultsBorderViewSubviews.
        /// </summary>
        protected void CreateResultsViews()
        {
            // Border view
            resultsBorderView.BackgroundColor = UIColor.FromRGB(222, 222, 222);

            // Results row1
            resultsBorderView.AddSubview(resultsView1Key1);
            resultsBorderView.AddSubview(resultsView1Value1);
            resultsBorderView.AddSubview(resultsView1Key2);
            resultsBorderView.AddSubview(resultsView1Value2);

            // Results row2
            resultsBorderView.AddSubview(resultsView2Key1);
            resultsBorderView.AddSubview(resultsView2Value1);

            AddSubview(resultsBorderView);
        }

        /// <summary>
        /// Three equal buttons in one row under the title. With Frame.Width 330 each is (330-30)/3
        /// = 100 wide: Quarter Mile at x 10, Start at 320/3+10 ≈ 116.7 plus the title border width,
        /// and Edit at 310*2/3+10 ≈ 216.7.
        /// </summary>
        protected void CreateButtons()
        {
            titleLabel.TextAlignment = UITextAlignment.Center;
            QuarterMileViewButton.Frame = new CoreGraphics.CGRect(10, TitleLabelHeight + 10, (this.Frame.Width - 30) / 3, TitleLabelHeight);
            QuarterMileViewButton.TouchUpInside += QuarterMileViewButton_TouchUpInside;

            StartRunButton.Frame = new CoreGraphics.CGRect((this.Frame.Width - 10) / 3 + 10 + titleLabel.Layer.BorderWidth, TitleLabelHeight + 10, (this.Frame.Width - 30) / 3, TitleLabelHeight);
            StartRunButton.TouchUpInside += StartRunButton_TouchUpInside;
            
            EditButton.Frame = new CoreGraphics.CGRect((this.Frame.Width - 20) * 2 / 3 + 10, TitleLabelHeight + 10, (this.Frame.Width - 30) / 3, TitleLabelHeight);
            EditButton.TouchUpInside += EditButton_TouchUpInside;
        }

        /// <summary>
        /// Each tick adds an "AccelTimer" record and shows the seconds with two decimals (3.456
        /// becomes "3.46").
        /// </summary>
        private void updateDeltaTime(double elapsedSeconds) {
            OBDSession.RecordedTimes.AddTime(RecordedTime.FromDisplayName("AccelTimer", elapsedSeconds));
            resultsView1Value2.Text = string.Format("{0:0.00}", elapsedSeconds);

            // With no last time recorded, the speed label is set to "0.00", overwriting the speed
            // HandleTimerUpdated wrote.
            if (OBDSession.RecordedTimes.LastTime == null) {
                resultsView1Value1.Text = "0.00";
                return;
            }
        }

        /// <summary>
        /// Returns the screen to its idle state. It removes the run canvas and the title, rebuilds
        /// the title, shows the controls and results, reloads the times, lays out the rows and
        /// attaches the start handler again.
        /// </summary>
        protected internal override void Reset()
        {
            // Get rid of the run window
            RunWindowCanvas.RemoveFromSuperview();

            // Get rid of the run window title
            titleLabel.RemoveFromSuperview();

            // Create the title label
            CreateTitleLabel();

            // Make the buttons visible again
            EditButton.Enabled = true;
            EditButton.Hidden = false;

            MainWindowMenu.AccelerationButton.Hidden = false;
            MainWindowMenu.AccelerationTimesButton.Hidden = false;

            QuarterMileViewButton.Enabled = true;
            QuarterMileViewButton.Hidden = false;

            UpdateButtonFrames();

            // Make our results labels visible again
            Array.ForEach(resultsBorderView.Subviews, delegate(UIView obj) {
                // Every results subview gets the same origin, x = (Frame.Width-20)/3+10 (110 for a
                // 320-wide frame); updateRowFrames below then sets each one's real frame.
                obj.Frame = new CoreGraphics.CGRect((this.Frame.Width - 20) / 3 + 10, TitleLabelHeight + 10, obj.Frame.Width, obj.Frame.Height);
                obj.Hidden = false;
            });

            loadLastAndFastestTimes();

            updateRowFrames();
            updateRowsFontSizes();

            // StartRunButton_TouchUpInside removed its own handler when the run began.
            // RemoveTarget before += leaves exactly one handler whether or not it was still
            // attached.
            StartRunButton.SetTitle(BTN_TITLE_START_RUN, UIControlState.Normal);
            StartRunButton.Enabled = true;
            StartRunButton.RemoveTarget(StartRunButton_TouchUpInside, UIControlEvent.TouchUpInside);
            StartRunButton.TouchUpInside += StartRunButton_TouchUpInside;

            // After a reset the timer raises no completion or tick into the screen until a new
            // start attaches those handlers again.
            if (TimeSpanTimer != null)
            {
                TimeSpanTimer.RunCompleted -= HandleRunCompleted;
                TimeSpanTimer.TimerUpdated -= HandleTimerUpdated;
            }
        }

        /// <summary>
        /// Sets the three value labels to "0.00", then fills them from "DeltaLastTime" and
        /// "DeltaFastestTime"; the lower time counts as the fastest.
        /// </summary>
        private void loadLastAndFastestTimes()
        {
            double timerLastTime = 0.0;
            double timerFastestTime = 0.0;

            resultsView1Value1.Text = "0.00";
            resultsView1Value2.Text = "0.00";
            resultsView2Value1.Text = "0.00";

            RecordedTime timerLastRecordedTime = OBDSession.RecordedTimes.GetRecord("DeltaLastTime");
            if (timerLastRecordedTime != null) {
                timerLastTime = timerLastRecordedTime.SecondsRecorded;
                resultsView1Value1.Text = string.Format("{0:0.00}", timerLastTime);
            }

            RecordedTime timerFastestRecordedTime = OBDSession.RecordedTimes.GetRecord("DeltaFastestTime");
            if (timerFastestRecordedTime != null) {
                timerFastestTime = timerFastestRecordedTime.SecondsRecorded;
                resultsView2Value1.Text = string.Format("{0:0.00}", timerFastestTime);
            }

            // Without a last time nothing is stored.
            if (timerLastTime == 0)
                return;

            // With no fastest record yet, the last time becomes the fastest and is stored.
            if (timerFastestRecordedTime == null) {
                timerFastestRecordedTime = RecordedTime.FromDisplayName("DeltaFastestTime", timerLastTime);
                OBDSession.RecordedTimes.UpdateTime(timerFastestRecordedTime);
                resultsView2Value1.Text = string.Format("{0:0.00}", timerLastTime);
                timerFastestTime = timerLastTime;
            }

            // Fastest 11.8 and last 10.5: 10.5 is stored and shown as fastest. Fastest 11.8 and
            // last 12.3: 11.8 stays. Equal times are stored again.
            if (timerFastestTime >= timerLastTime) {
                resultsView2Value1.Text = string.Format("{0:0.00}", timerLastTime);
                timerFastestRecordedTime = RecordedTime.FromDisplayName("DeltaFastestTime", timerLastTime);
                OBDSession.RecordedTimes.UpdateTime(timerFastestRecordedTime);
            }
            else
            {
                resultsView2Value1.Text = string.Format("{0:0.00}", timerFastestTime);
            }
        }

        /// <summary>
        /// Lays out only the status label and the buttons; the result rows get their frames in
        /// Reset.
        /// </summary>
        protected override void UpdateUIFrames()
        {
            updateStatusLabelFrame();
            UpdateButtonFrames();
        }

        /// <summary>
        /// EditButton uses transformedWidth = Frame.Width-30. For 330 it is 100 wide at x 200+10 =
        /// 210, plus the title border width.
        /// </summary>
        protected void UpdateButtonFrames()
        {
            nfloat transformedWidth = this.Frame.Width - 30;
            EditButton.Frame = new CoreGraphics.CGRect((transformedWidth * 2 / 3) + 10 + titleLabel.Layer.BorderWidth, TitleLabelHeight + 10, transformedWidth / 3, TitleLabelHeight);
            updateButtonsFontSizes();

            // Also unhides every results subview and moves each to the same origin, keeping its
            // size.
            foreach (UIView view in resultsBorderView.Subviews) {
                view.Frame = new CoreGraphics.CGRect((this.Frame.Width - 20) / 3 + 10, TitleLabelHeight + 10, view.Frame.Width, view.Frame.Height);
                view.Hidden = false;
            }
        }

        private void updateRowFrames()
        {
            // The border view sits below two title-height rows plus 30 points, is Frame.Width-20
            // wide and two result rows high; each column takes half its width.
            resultsBorderView.Frame = new CoreGraphics.CGRect(10, (TitleLabelHeight * 2) + 30, this.Frame.Width - 20, (KeyValueResultsRowHeight * 2));

            nfloat left = 10;
            nfloat width = resultsBorderView.Frame.Width / 2;

            updateResultsBorderViewSubviews(left, width);
            updateRowsFontSizes();
        }

        private void updateButtonsFontSizes()
        {
            // Size 18 is scaled by IOSUtilities for the screen resolution, and each button keeps
            // its own font face.
            StartRunButton.Font = StartRunButton.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            EditButton.Font = EditButton.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            QuarterMileViewButton.Font = QuarterMileViewButton.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
        }

        private void updateRowsFontSizes()
        {
            resultsView1Key1.Font = resultsView1Key1.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            resultsView1Value1.Font = resultsView1Value1.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            resultsView1Key2.Font = resultsView1Key2.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            resultsView1Value2.Font = resultsView1Value2.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));

            resultsView2Key1.Font = resultsView2Key1.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
            resultsView2Value1.Font = resultsView2Value1.Font.WithSize(IOSUtilities.AdjustFontSizeForResolution(18));
        }

        private void updateStatusLabelFrame()
        {
            // The status label sits one title height plus 15 points from the top, with 10-point
            // side margins.
            statusLabel.Frame = new CoreGraphics.CGRect(10, 15 + TitleLabelHeight, this.Frame.Width - 20, TitleLabelHeight);
            statusLabel.Font = UIFont.BoldSystemFontOfSize(18);
        }

        /// <summary>
        /// A key and its value share one frame and overlay in the same cell. The second pair starts
        /// at left + width, and row 2 is one row height lower.
        /// </summary>
        private void updateResultsBorderViewSubviews(nfloat left, nfloat width)
        {
            resultsView1Key1.Frame = new CoreGraphics.CGRect(left, 0.0f, width, KeyValueResultsRowHeight);
            resultsView1Value1.Frame = new CoreGraphics.CGRect(left, 0.0f, width, KeyValueResultsRowHeight);
            resultsView1Key2.Frame = new CoreGraphics.CGRect(left + width, 0, width, KeyValueResultsRowHeight);
            resultsView1Value2.Frame = new CoreGraphics.CGRect(left + width, 0.0f, width, KeyValueResultsRowHeight);

            resultsView2Key1.Frame = new CoreGraphics.CGRect(left, 0 + KeyValueResultsRowHeight, width, KeyValueResultsRowHeight);
            resultsView2Value1.Frame = new CoreGraphics.CGRect(left, 0 + KeyValueResultsRowHeight, width, KeyValueResultsRowHeight);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. When disposing, it stops a running
        /// quarter-mile timer, detaches the delta timer's handlers and disposes the views this
        /// screen owns, then calls the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            this.disposed = true;

            if (disposing) {
                if (IOSSettings.QuarterMileTimer != null && IOSSettings.QuarterMileTimer.IsRunning)
                    IOSSettings.QuarterMileTimer.Stop();

                disposeDeltaSpeedTimer();

                BackgroundView.Dispose();
                resultsBorderView.Dispose();
                titleLabel.Dispose();
                uneditedView.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises ShowQuarterMileView only when Settings is IOSSettings.
        /// </summary>
        void QuarterMileViewButton_TouchUpInside(object sender, EventArgs e)
        {
            IOSSettings iOSSettings = Settings as IOSSettings;

            if(iOSSettings != null)
                OnShowQuarterMileView(EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing unless Settings is IOSSettings.
        /// </summary>
        protected override void StartRunButton_TouchUpInside(object sender, EventArgs e)
        {
        	IOSSettings iOSSettings = Settings as IOSSettings;
        	
        	if(iOSSettings != null) {
        		// The mask is built from the animation layer, so both exist before the timer
        		// starts and the canvas is dressed.
        		CALayer animation = createRunWindowAnimationLayer();
	            CALayer animationMask = createVerticalGradientMask(animation);
	            // A stop detached these; removing first keeps each attached only once.
	            TimeSpanTimer.RunCompleted -= HandleRunCompleted;
	            TimeSpanTimer.RunCompleted += HandleRunCompleted;
	            TimeSpanTimer.TimerUpdated -= HandleTimerUpdated;
	            TimeSpanTimer.TimerUpdated += HandleTimerUpdated;
	            TimeSpanTimer.Start();
	            
	            // Create the base layer for the run window animation  
	            RunWindowCanvas.Layer.BorderColor = animation.BorderColor;
	            RunWindowCanvas.Layer.Mask = animationMask;
	            RunWindowCanvas.Layer.AddSublayer(animation);
	
	        	// Disabling the button and removing its handler keep a second tap from starting
	        	// another run; the stop button takes the same frame.
	        	StartRunButton.Enabled = false;
	        	StartRunButton.SetTitle("Press Stop To End", UIControlState.Normal);
	        	StartRunButton.RemoveTarget(StartRunButton_TouchUpInside, UIControlEvent.TouchUpInside);
	        	
	            StopRunButton.Frame = new CoreGraphics.CGRect((this.Frame.Width - 10) / 3 + 10 + titleLabel.Layer.BorderWidth, TitleLabelHeight + 10, (this.Frame.Width - 30) / 3, TitleLabelHeight);
	            // Attached on each start; HandleStopRunButtonTouchUpInside removes it again, so at
	            // most one stays attached.
	            StopRunButton.TouchUpInside += HandleStopRunButtonTouchUpInside;
	        	
	            EditButton.Enabled = false;
	            EditButton.Hidden = true;
	
	            MainWindowMenu.AccelerationButton.Hidden = true;
	            MainWindowMenu.AccelerationTimesButton.Hidden = true;
	            
	            QuarterMileViewButton.Enabled = false;
	            QuarterMileViewButton.Hidden = true;
	            
	            resultsView1Key1.Text = "Current Speed:";
	            resultsView1Key2.Text = "Current Time:";
	
	            // Shows "#" in place of the end speed when none is set.
	            resultsView2Key1.Text = String.IsNullOrEmpty(iOSSettings.DeltaEndSpeedString) ? "#" : iOSSettings.DeltaEndSpeedString;
	
	            // Hide results until completion of run window
	            Array.ForEach(resultsBorderView.Subviews, delegate(UIView obj) { obj.Hidden = true; });
	            // During the run only the live speed and the live time stay visible.
	            resultsView1Value1.Hidden = false; 
	            resultsView1Value2.Hidden = false;
        	}
        }

        /// <summary>
        /// The handler removes itself first to pair with the += in StartRunButton_TouchUpInside. It
        /// detaches the run handlers, stops the timer and resets the screen, in that order.
        /// </summary>
        void HandleStopRunButtonTouchUpInside (object sender, EventArgs e) {
            StopRunButton.TouchUpInside -= HandleStopRunButtonTouchUpInside;
            // Unregister ourselves from timer events so we don't receive updates
            TimeSpanTimer.RunCompleted -= HandleRunCompleted;
            TimeSpanTimer.TimerUpdated -= HandleTimerUpdated;

            TimeSpanTimer.Stop();

            Reset();
        }

        /// <summary>
        /// The editor gets a new DeltaSpeedTimer built from the "Delta" configuration, not the
        /// screen's own timer.
        /// </summary>
        private void EditButton_TouchUpInside(object sender, EventArgs e)
        {
            IOSSettings iOSSettings = Settings as IOSSettings;
            var deltaDialogViewController = new DeltaSpeedEditorController(Settings, new DeltaSpeedTimer(iOSSettings.GetTimerConfiguration("Delta")), MainWindowMenu);
            deltaDialogViewController.ModalTransitionStyle = UIModalTransitionStyle.FlipHorizontal;
            deltaDialogViewController.ViewClosing += delegate (object s2, ViewClosingEventArgs ee) 
            {
                // Only an existing timer is replaced. The new one is created with no configuration
                // argument, and the title is then read again from whatever configuration it
                // carries.
                if (TimeSpanTimer != null)
                {
                    // Just dispose this timer and recreate it
                    disposeDeltaSpeedTimer();
                    
                    createDeltaSpeedTimer();
                }

                setTitleLabelText();

                SetNeedsDisplay();
            };

            PresentViewController(deltaDialogViewController, true, delegate {
            });
        }

        /// <summary>
        /// Converts the end speed shown in resultsView2Key1: toward metric with MPHtoKPH, otherwise
        /// with KPHtoMPH, shown with at most two decimals.
        /// </summary>
        protected override void HandleUnitSystemChanged(object sender, OBD2.UnitSystemChangedEventArgs e)
        {
            base.HandleUnitSystemChanged(sender, e);

            resultsView1Key1.Text = "Current Speed:";

            string endSpeedText = null;

            if (this.UnitSystem == UnitSystem.Metric)
            {
                string currentEndSpeed = String.Format("{0:0.##}", Utility.Convert(resultsView2Key1.Text).MPHtoKPH());
                endSpeedText = String.IsNullOrEmpty(currentEndSpeed) ? "0" : currentEndSpeed;
            }
            else
            {
                endSpeedText = String.Format("{0:0.##}", Utility.Convert(resultsView2Key1.Text).KPHtoMPH());
            }

            resultsView2Key1.Text = endSpeedText;
        }

        /// <summary>
        /// Raised by QuarterMileViewButton_TouchUpInside when Settings is IOSSettings.
        /// </summary>
        public event EventHandler ShowQuarterMileView;

        protected void OnShowQuarterMileView(EventArgs e)
        {
            EventHandler handler = ShowQuarterMileView;

            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

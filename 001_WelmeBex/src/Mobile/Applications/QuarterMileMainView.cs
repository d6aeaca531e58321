/*
 * Live quarter-mile screen. It shows four distance rows (60, 330, 660 and 1320 feet) with the time
 * and speed at each line, plus a quarter-mile button, a results button and a start/stop button.
 * UpdateUIFrames derives button and row heights from the frame height first, because every frame
 * and font size is computed from them. Each QuarterMileTimer event handler takes
 * gaugeDrawingThreadSemaphore and updates rows on the main thread. Threshold events move a single
 * current distance forward, and each new line finalises the previous row. Reset returns all rows
 * to their start state and checks again whether extra speed results exist.
 */
using System;
using System.Collections.Generic;

using UIKit;
using CoreGraphics;

using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public sealed partial class QuarterMileMainView : PerformanceFeatureTimerView
    {
        /// <summary>
        /// Localized format filled with the current speed unit for the status label; loaded once by
        /// the static constructor.
        /// </summary>
        private static readonly string DeltaSpeedFormatString;

        /// <summary>
        /// One grid row per distance, keyed by the four QuarterMileDistance values created in
        /// createQuarterMileDistancesView; other methods index these keys directly.
        /// </summary>
        private Dictionary<QuarterMileDistance, PerformanceFeatureGridRow> distanceRows;

        private UIButton zeroToSixtyButton;
        private UIButton resultsButton;

        /// <summary>
        /// Rounded, shadowed background behind the four distance rows.
        /// </summary>
        private UIView distanceBorderView;

        /// <summary>
        /// The distance whose line was crossed most recently, or None before a run. It is used to
        /// ignore repeated threshold events and to finalise the previous row.
        /// </summary>
        private QuarterMileDistance currentDistance;

        /// <summary>
        /// Y position of the distance grid: one padding plus one row height from the top.
        /// </summary>
        private float gridViewTop;

        /// <summary>
        /// The order matters. Heights come first (which also positions the buttons), then rows and
        /// buttons are framed from them, and fonts are sized last from the same row height.
        /// </summary>
        protected override void UpdateUIFrames()
        {
            // this calls update button frames
            determineRowAndButtonHeight();

            updateRowFrames();

            updateButtonFrames();

            // Example: a SidePadding of 10 and a row height of 30 put the grid at y 40.
            gridViewTop = MainView.SidePadding + gridViewRowHeight;

            // The border spans the width minus one border width, starting half a border width in.
            // It is tall enough for all rows plus one point: four rows of 30 give 121.
            distanceBorderView.Frame = new CGRect(PerformanceFeatureGridRow.BorderWidth / 2, gridViewTop, Bounds.Size.Width
                - PerformanceFeatureGridRow.BorderWidth, (distanceRows.Count * gridViewRowHeight) + 1);

            UIHelper.SetAllShadows(distanceBorderView, true);

            updateButtonsFontSizes();

            updateRowsFontSizes();
        }

        internal void Enable()
        {
            IsActive = true;
        }

        internal void Disable()
        {
            IsActive = false;
        }

        /// <summary>
        /// The status label shows the delta-speed text only at full width; in a narrower layout it
        /// is emptied.
        /// </summary>
        private void setDeltaSpeedButtonTitle()
        {
            if (!IsFullWidth)
            {
                statusLabel.Text = "";
            }
            else
            {
                statusLabel.Text = string.Format(DeltaSpeedFormatString,
                    WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH));
            }
        }

        /// <summary>
        /// Activates the view. When no run is in progress, the rows are first reset with IsActive
        /// false, and the view is marked active again afterwards.
        /// </summary>
        private void createQuarterMileTimer()
        {
            IsActive = true;

            // if were not in progress, reset the quarter mile
            if (!IsInProgress)
            {
                IsActive = false;

                Reset();

                IsActive = true;
            }
        }

        /// <summary>
        /// Stops editing on the row of the distance reached last, if there is one, then marks the
        /// view inactive.
        /// </summary>
        private void disposeQuarterMileTimer()
        {
            if (currentDistance != QuarterMileDistance.None)
            {
                distanceRows[currentDistance].DisableEditing();
            }

            IsActive = false;
        }

        private void createQuarterMileDistancesView()
        {
            // The first row passes true where the other three pass false. All use the same yellow,
            // main-background and white colours and start with empty text.
            distanceRows = new Dictionary<QuarterMileDistance, PerformanceFeatureGridRow>()
            {
                { QuarterMileDistance.Feet60, new PerformanceFeatureGridRow(QuarterMileDistance.Feet60.LocalizedLongString,
                "", "", "", true, false, Colors.YellowBackground, Colors.MainBackground,
                Colors.White, Colors.White) },

                { QuarterMileDistance.Feet330, new PerformanceFeatureGridRow(QuarterMileDistance.Feet330.LocalizedLongString,
                "", "", "", false, false, Colors.YellowBackground, Colors.MainBackground,
                Colors.White, Colors.White) },

                { QuarterMileDistance.Feet660, new PerformanceFeatureGridRow(QuarterMileDistance.Feet660.LocalizedLongString,
                "", "", "", false, false, Colors.YellowBackground, Colors.MainBackground,
                Colors.White, Colors.White) },

                { QuarterMileDistance.Feet1320, new PerformanceFeatureGridRow(QuarterMileDistance.Feet1320.LocalizedLongString, 
                "", "", "", false, false, Colors.YellowBackground, Colors.MainBackground,
                Colors.White, Colors.White) }
            };

            distanceBorderView = new UIView();
            distanceBorderView.BackgroundColor = Colors.ThirdBackground;
            distanceBorderView.Layer.CornerRadius = 5;
            distanceBorderView.ClipsToBounds = true;

            AddSubview(distanceBorderView);
        }

        /// <summary>
        /// Creates the three buttons and adds them as subviews; updateButtonFrames and
        /// updateButtonsFontSizes apply frames and fonts later.
        /// </summary>
        private void createButtons()
        {
            // create the buttons
            startRunButton = new UIButton(UIButtonType.RoundedRect);
            startRunButton.Layer.CornerRadius = 5;
            startRunButton.BackgroundColor = Colors.BlueBackground;
            // The title follows the Selected state: "Start Run" normally and "Stop Run" while the
            // button is selected during a run.
            startRunButton.SetTitle("Start Run", UIControlState.Normal);
            startRunButton.SetTitle("Stop Run", UIControlState.Selected);
            startRunButton.Layer.BorderColor = Colors.Border.CGColor;
            startRunButton.Layer.BorderWidth = 1;
            startRunButton.Layer.CornerRadius = 5;
            startRunButton.ClipsToBounds = true;
            startRunButton.TouchUpInside += StartRunButton_TouchUpInside;

            AddSubview(startRunButton);

            zeroToSixtyButton = new UIButton(UIButtonType.RoundedRect);
            zeroToSixtyButton.Layer.CornerRadius = 5;
            zeroToSixtyButton.BackgroundColor = Colors.OrangeBackground;
            // The title is the current unit system's mile format filled with 0.25;
            // HandleUnitSystemChanged rebuilds it when units change.
            zeroToSixtyButton.SetTitle(string.Format(WelmeBex.Utilities.SolutionAssembly.DistanceMethods.DistanceMethods.GetDistanceUnitsInCurrentUnitSystem(UnitLength.Mile), 0.25), UIControlState.Normal);
            zeroToSixtyButton.Layer.BorderColor = Colors.Border.CGColor;
            zeroToSixtyButton.Layer.BorderWidth = 1;
            zeroToSixtyButton.Layer.CornerRadius = 5;
            zeroToSixtyButton.ClipsToBounds = true;
            zeroToSixtyButton.TouchUpInside += ZeroToSixtyButton_TouchUpInside;

            AddSubview(zeroToSixtyButton);

            resultsButton = new UIButton(UIButtonType.RoundedRect);
            resultsButton.BackgroundColor = Colors.YellowBackground;
            // Starts disabled and titled "Results".
            // checkForQuarterMileResultsAndEnableResultsButtonIfAvailable enables it, which
            // switches the title to "Extra Speed Results".
            resultsButton.Enabled = false;
            resultsButton.Layer.CornerRadius = 5;
            resultsButton.Layer.BorderColor = Colors.Border.CGColor;
            resultsButton.Layer.BorderWidth = 1;
            resultsButton.Layer.CornerRadius = 5;
            resultsButton.ClipsToBounds = true;
            resultsButton.SetTitle("Extra Speed Results", UIControlState.Normal);
            resultsButton.SetTitle("Results", UIControlState.Disabled);
            resultsButton.TouchUpInside += SpeedResultsButton_TouchUpInside;

            AddSubview(resultsButton);
        }

        /// <summary>
        /// Enabled only when the timer has a DeltaSpeeds object that reports results; a missing
        /// object disables the button.
        /// </summary>
        private void checkForQuarterMileResultsAndEnableResultsButtonIfAvailable()
        {
            if (QuarterMileTimer.DeltaSpeeds != null && QuarterMileTimer.DeltaSpeeds.HasResults)
            {
                resultsButton.Enabled = true;
            }
            else
            {
                resultsButton.Enabled = false;
            }
        }

        /// <summary>
        /// Pushes the same running elapsed time to every row; rows that already have a recorded
        /// time show that time instead.
        /// </summary>
        private void updateTime(double elapsedSeconds)
        {
            updateDistanceAndTimeRow(QuarterMileDistance.Feet60, elapsedSeconds);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet330, elapsedSeconds);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet660, elapsedSeconds);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet1320, elapsedSeconds);
        }

        /// <summary>
        /// Rewrites one row. Column 0 gets the distance name. Column 1 gets the recorded time for
        /// that distance or, while it is NaN, the elapsed time passed in. Column 2 gets the default
        /// speed text once a run has started and the line has not been reached.
        /// </summary>
        private void updateDistanceAndTimeRow(QuarterMileDistance distance, double elapsedSeconds)
        {
            distanceRows[distance].DataRows[0].SetColumnText(0, distance.LocalizedLongString);

            var distanceTime = QuarterMileTimer.GetTime(distance);

            // Example: at 4.2 s into a run, the 60 ft row crossed at 2.1 s keeps 2.1, while the
            // 660 ft row, still NaN, shows 4.2.
            if (double.IsNaN(distanceTime))
            {
                distanceRows[distance].DataRows[0].SetColumnText(1, elapsedSeconds.ToString());
            }
            else
            {
                distanceRows[distance].DataRows[0].SetColumnText(1, distanceTime.ToString());
            }

            // Column 2 is left untouched before a run starts and after the line has a time.
            if (QuarterMileTimer.HasRunStarted && double.IsNaN(QuarterMileTimer.GetTime(distance)))
            {
                distanceRows[distance].DataRows[0].SetColumnText(2, DefaultSpeedString);
            }
        }

        /// <summary>
        /// Returns the screen to its start state. Rows without a recorded time get the reset time
        /// value, no distance is current, all rows become editable, the status text is redrawn and
        /// the results button is checked again.
        /// </summary>
        protected internal override void Reset()
        {
            // sets any distance times that are "old"
            updateDistanceAndTimeRow(QuarterMileDistance.Feet60, QuarterMileConstants.DistanceTimeReset);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet330, QuarterMileConstants.DistanceTimeReset);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet660, QuarterMileConstants.DistanceTimeReset);
            updateDistanceAndTimeRow(QuarterMileDistance.Feet1320, QuarterMileConstants.DistanceTimeReset);

            // reset the current distance
            currentDistance = QuarterMileDistance.None;

            // enable editing
            foreach (var row in distanceRows.Values)
            {
                row.EnableEditing();
            }

            setDeltaSpeedButtonTitle();

            checkForQuarterMileResultsAndEnableResultsButtonIfAvailable();
        }

        private void updateButtonFrames()
        {
            var halfWidth = Bounds.Size.Width / 2;
            // buttonHeight is divided by the screen scale before use: 88 at scale 2 gives 44.
            var validButtonHeight = buttonHeight / UIHelper.ScreenScale;

            var sideMargin = SidePadding / 2;
            // Places the buttons below one padding, the title band of one row height and all
            // distance rows. A padding of 10, a row height of 30 and four rows give 160.
            var topMargin = MainView.SidePadding + gridViewRowHeight + (distanceRows.Count * gridViewRowHeight);

            // Each half holds one button, inset by sideMargin on both sides. On a 320-point view
            // with SidePadding 10, each button is 150 wide, at x 5 and x 165.
            zeroToSixtyButton.Frame = new CGRect(sideMargin, topMargin, halfWidth - (sideMargin * 2), validButtonHeight);

            resultsButton.Frame = new CGRect(halfWidth + sideMargin, topMargin, halfWidth - (sideMargin * 2), validButtonHeight);

            // The start button sits two button heights below the top of the pair, so one button
            // height of space separates them.
            topMargin += validButtonHeight * 2;

            // The start button is a third of the half width and begins a third of the half width
            // in: on a 320-point view, x and width are both about 53.3.
            startRunButton.Frame = new CGRect(halfWidth / 3, topMargin, halfWidth / 3, validButtonHeight);

            // The label is the view width divided by LabelWidthMultiplier, centred horizontally,
            // and rests half a padding above the bottom edge.
            statusLabel.Frame = new CGRect((Bounds.Size.Width / 2) - (Bounds.Size.Width / MainView.LabelWidthMultiplier / 2), Bounds.Size.Height - validButtonHeight - (SidePadding / 2),
                Bounds.Size.Width / MainView.LabelWidthMultiplier, validButtonHeight);
        }

        /// <summary>
        /// Another status label frame: a fixed 80 x 20 box centred horizontally, 10 points from the
        /// top.
        /// </summary>
        private void updateStatusLabelFrame()
        {
            float labelMargin = 10;
            float labelHeight = 20;
            float labelWidth = 80;

            statusLabel.Frame = new CGRect((Bounds.Size.Width / 2f) - (labelWidth / 2f), labelMargin, labelWidth, labelHeight);
        }

        /// <summary>
        /// Stacks the four distance rows one row height apart. Each row is one point shorter than
        /// that spacing, so a gap shows between rows. The starting y comes from the space the rows
        /// leave over.
        /// </summary>
        private void updateRowFrames()
        {
            var nFourths = 80;

            var countMultiplier = gridViewRowHeight / 300;
            var rowHeight = gridViewRowHeight / UIHelper.ScreenScale;
            var evenRowHeight = (float)Math.Round(rowHeight - 1);

            // the space left over once the four rows are placed
            var emptySpaceHeight = validFrame.Height - (rowHeight * 4);

            // Example: gridViewRowHeight 60 at scale 2 gives rowHeight 30, evenRowHeight 29 and
            // countMultiplier 0.2. With a validFrame height of 500, the leftover 380 becomes
            // round(380 - (76 / 30) × 145) = round(12.7) = 13, so the first row starts at y 13.
            emptySpaceHeight = (float)Math.Round(emptySpaceHeight - (((emptySpaceHeight - (emptySpaceHeight * nFourths / 100)) / rowHeight) * (evenRowHeight / countMultiplier)));

            // Rows are inset by SidePadding on both sides.
            var rowFrame = new CGRect(MainView.SidePadding, emptySpaceHeight, validFrame.Size.Width - (MainView.SidePadding * 2), evenRowHeight);

            foreach (var row in distanceRows.Values)
            {
                row.Frame = rowFrame;

                // CGRect is a struct, so each row got its own copy; moving Y affects only the
                // frames assigned afterwards.
                rowFrame.Y += rowHeight;
            }
        }

        /// <summary>
        /// Sets buttonHeight from a fifth of the frame height shared by three button heights and
        /// four row heights, rounds it, derives the row height from it, and repositions the
        /// buttons.
        /// </summary>
        private void determineRowAndButtonHeight()
        {
            // 20% of the height is split between three buttons and four rows
            // X = height of a button
            // R = height of a row
            // H = validFrame.Height
            // H * 0.20 = (X * 3) + (R * 4)
            //
            // the row height is the button height times countMultiplier, so
            // H * 0.20 = X * (3 + 4 * countMultiplier)
            // H * 0.20 / (3 + 4 * countMultiplier) = X

            var countMultiplier = PerformanceFeatureGridRow.RowHeightToButtonHeightRatio;

            var fourFifths = 80;

            buttonHeight = (float)(validFrame.Height - (validFrame.Height * fourFifths / 100));
            // Example: with H 500 and a ratio of 1.5, 100 / (3 + 6) = 11.1 rounds to 11, giving a
            // row height of 16.5. Rounding happens before the ratio is applied, so the row height
            // need not be a whole number.
            buttonHeight = (float)Math.Round(buttonHeight / (3 + (4 * countMultiplier)));

            gridViewRowHeight = buttonHeight * countMultiplier;

            updateButtonFrames();
        }

        private void updateButtonsFontSizes()
        {
            // All three buttons share one font, scaled by the row height over 200: a row height of
            // 60 gives a factor of 0.3.
            startRunButton.Font =
            resultsButton.Font = zeroToSixtyButton.Font = Fonts.MainFeatureScaleFactor.UIFontScaleFunction(Fonts.MainFeatureCurrent)(gridViewRowHeight / 200, false);
        }

        private void updateRowsFontSizes()
        {
            var rowFontResizer = Fonts.MainFeatureRowScaleFactor.UIFontScaleFunction(Fonts.MainFeatureRow);

            foreach (var row in distanceRows.Values)
            {
                // Each row fits its text with a factor of the row height over 300: 60 gives 0.2.
                row.AdjustWidthHeightByFont(rowFontResizer, false, gridViewRowHeight / 300);
            }
        }

        /// <summary>
        /// Writes the final time with three decimals and the speed at the line with one decimal
        /// plus the current speed unit; a NaN value leaves that column as it is. Example: 9.8765 s
        /// shows "9.877" and 57.26 shows "57.3".
        /// </summary>
        private void updateDistanceResult(QuarterMileDistance distance, double elapsedSeconds, double speedAtThreshold)
        {
            if (!double.IsNaN(elapsedSeconds))
            {
                distanceRows[distance].DataRows[0].SetColumnText(1, String.Format("{0:0.000}", elapsedSeconds));
            }

            if (!double.IsNaN(speedAtThreshold))
            {
                distanceRows[distance].DataRows[0].SetColumnText(2, string.Format(ResultsString, String.Format("{0:0.0}", speedAtThreshold),
                    WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH)));
            }
        }

        /// <summary>
        /// Unsubscribes from the timer and foreground events before the rows and views are
        /// released, so the timer no longer calls into this view; base.Dispose comes last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UIHelper.IsInForegroundValueChanged -= QuarterMileTimer.UIHelper_IsForegroundValueChanged;
            QuarterMileTimer.TimerUpdated -= QuarterMileTimer_TimerUpdated;
            QuarterMileTimer.DistanceThresholdReached -= QuarterMileTimer_DistanceThresholdReached;
            QuarterMileTimer.RunStarted -= QuarterMileTimer_RunStarted;
            QuarterMileTimer.QuarterMileRunCompleted -= QuarterMileTimer_QuarterMileRunCompleted;

            if (distanceRows != null)
            {
                distanceRows[QuarterMileDistance.Feet60].Dispose();
                distanceRows[QuarterMileDistance.Feet330].Dispose();
                distanceRows[QuarterMileDistance.Feet660].Dispose();
                distanceRows[QuarterMileDistance.Feet1320].Dispose();

                distanceRows.Clear();
                distanceRows = null;
            }

            distanceBorderView.SafeDispose();
            distanceBorderView = null;

            zeroToSixtyButton.SafeDispose();
            zeroToSixtyButton = null;

            resultsButton.SafeDispose();
            resultsButton = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// During a run this opens the delta speed view; otherwise it hides the header gauges and
        /// starts a zero-to-sixty run. Without a timer it does nothing.
        /// </summary>
        private void ZeroToSixtyButton_TouchUpInside(object sender, EventArgs e)
        {
            if (QuarterMileTimer != null)
            {
                // if in progress, show the delta speed view
                if (QuarterMileTimer.IsInProgress)
                {
                    OnShowDeltaSpeedView(EventArgs.Empty);
                }
                else
                {
                    OnSetIsHeaderHidden(new ValueEventArgs<bool>(true));

                    QuarterMileTimer.ZeroToSixtyRun();
                }
            }
        }

        /// <summary>
        /// Acts as a toggle. During a run it cancels the run and brings back the header gauges;
        /// otherwise it selects the button and starts the timer.
        /// </summary>
        protected override void StartRunButton_TouchUpInside(object sender, EventArgs e)
        {
            // were pressing stop
            if (QuarterMileTimer.IsInProgress)
            {
                // show the top level gauges
                OnSetIsHeaderHidden(new ValueEventArgs<bool>(false));

                QuarterMileTimer.Cancel();

                return;
            }

            // select the button right away instead of waiting for the timer to report the run
            startRunButton.Selected = true;

            if (QuarterMileTimer != null)
            {
                QuarterMileTimer.Start();
            }
        }

        private void SpeedResultsButton_TouchUpInside(object sender, EventArgs e)
        {
            OnShowResults(EventArgs.Empty);
        }

        /// <summary>
        /// Ignores the initial unit-system setup. On a real change it retitles the quarter-mile
        /// button and the status label, and re-expresses every speed already shown.
        /// </summary>
        protected override void HandleUnitSystemChanged(object sender, UnitSystemChangedEventArgs e)
        {
            if (e.ChangeType == UnitSystemChangedEventArgs.UnitSystemChangeType.Initialization)
            {
                return;
            }

            zeroToSixtyButton.SetTitle(string.Format(WelmeBex.Utilities.SolutionAssembly.DistanceMethods.DistanceMethods.GetDistanceUnitsInCurrentUnitSystem(UnitLength.Mile), 0.25), UIControlState.Normal);

            setDeltaSpeedButtonTitle();

            foreach (var distance in distanceRows.Values)
            {
                // Column 2 holds the speed text written by updateDistanceResult; empty cells are
                // skipped.
                var speed = distance.DataRows[0].GetColumnText(2);
                if (string.IsNullOrEmpty(speed))
                {
                    continue;
                }

                double controlSpeed;
                // The cell shows the speed and its units (ResultsString); cells whose speed does
                // not parse as a number, such as the "--" placeholder, are skipped.
                if (!double.TryParse(speed.Split(' ')[0], out controlSpeed))
                {
                    continue;
                }

                // The speed is in the other unit system's units: mph taken to km/h first.
                controlSpeed = WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.GetSpeedInCurrentUnitSystem(e.UnitSystem == UnitSystem.Metric ? controlSpeed.MPHtoKPH() : controlSpeed);

                // Written back with one decimal and the new speed unit.
                distance.DataRows[0].SetColumnText(2, string.Format(ResultsString, String.Format("{0:0.0}", controlSpeed), WelmeBex.Utilities.SolutionAssembly.OBD2Methods.OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH)));
            }
        }

        #region Event handlers
        /// <summary>
        /// Each timer handler below takes the semaphore, runs its UI work through
        /// InvokeOnMainThread, which waits for the block to finish, and then releases the
        /// semaphore, so the whole update happens while it is held.
        /// </summary>
        private void QuarterMileTimer_TimerUpdated(object sender, ElapsedTimeEventArgs e)
        {
            gaugeDrawingThreadSemaphore.Wait();

            InvokeOnMainThread(() =>
            {
                // Zero marks a cleared timer, so the rows are reset instead.
                if (e.PIDElapsedSeconds == 0)
                {
                    Reset();

                    return;
                }

                // The value is subtracted from DateTime.Now.Ticks, so it is handled as a start
                // time in ticks: a start 15,000,000 ticks ago gives 1.5 seconds.
                var elapsedTime = ((DateTime.Now.Ticks - e.PIDElapsedSeconds) * 1.0 / TimeSpan.TicksPerSecond);

                updateTime(elapsedTime);
            });

            gaugeDrawingThreadSemaphore.Release();
        }

        /// <summary>
        /// At the end of a run, the header gauges return, all rows stop editing, the start button
        /// is deselected, the in-progress flag clears and the results button is checked again.
        /// </summary>
        private void QuarterMileTimer_QuarterMileRunCompleted(object sender, QuarterMileRunCompletedEventArgs e)
        {
            gaugeDrawingThreadSemaphore.Wait();

            InvokeOnMainThread(() =>
            {
                // show the top level gauges
                OnSetIsHeaderHidden(new ValueEventArgs<bool>(false));

                distanceRows[QuarterMileDistance.Feet60].DisableEditing();
                distanceRows[QuarterMileDistance.Feet330].DisableEditing();
                distanceRows[QuarterMileDistance.Feet660].DisableEditing();
                distanceRows[QuarterMileDistance.Feet1320].DisableEditing();

                startRunButton.Selected = false;

                isInProgress = false;

                checkForQuarterMileResultsAndEnableResultsButtonIfAvailable();
            });

            gaugeDrawingThreadSemaphore.Release();
        }

        private void QuarterMileTimer_RunStarted(object sender, EventArgs e)
        {
            gaugeDrawingThreadSemaphore.Wait();

            InvokeOnMainThread(() =>
            {
                // Marks the run as in progress before anything else in the block, then shows the
                // header gauges and starts the acceleration timer.
                isInProgress = true;

                // show the top level gauges
                OnSetIsHeaderHidden(new ValueEventArgs<bool>(false));

                StartAccelerationTimer();
            });

            gaugeDrawingThreadSemaphore.Release();
        }

        /// <summary>
        /// Advances the current distance when the timer reports a line. A repeat of the current
        /// distance is ignored. Otherwise, the event's elapsed time and speed at the line go into
        /// the row of the distance that was current until now, and that row stops editing. The
        /// reported distance then becomes current and editable, and its row shows the elapsed time.
        /// </summary>
        private void QuarterMileTimer_DistanceThresholdReached(object sender, ThresholdReachedEventArgs e)
        {
            gaugeDrawingThreadSemaphore.Wait();

            InvokeOnMainThread(() =>
            {
                // the same distance can be reported more than once
                if (e.Distance == currentDistance)
                {
                    return;
                }

                // we reached a new distance
                if (currentDistance != QuarterMileDistance.None)
                {
                    updateDistanceResult(currentDistance, e.ElapsedSeconds, e.SpeedAtLine);

                    // display this row as disabled
                    distanceRows[currentDistance].DisableEditing();
                }

                currentDistance = e.Distance;
                distanceRows[currentDistance].EnableEditing();
                updateDistanceAndTimeRow(currentDistance, e.ElapsedSeconds);
            });

            gaugeDrawingThreadSemaphore.Release();
        }
        #endregion Event handlers

        /// <summary>
        /// Raised when the results button is tapped.
        /// </summary>
        internal event EventHandler<EventArgs> ShowResults;
        private void OnShowResults(EventArgs e)
        {
            var handler = ShowResults;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raised by the quarter-mile button while a run is in progress.
        /// </summary>
        internal event EventHandler ShowDeltaSpeedView;
        private void OnShowDeltaSpeedView(EventArgs e)
        {
            var handler = ShowDeltaSpeedView;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Column indices for SetColumnText: 0 for the distance name, 1 for the time.
        /// </summary>
        enum DistanceRowColumns : int
        {
            DistanceColumn = 0,
            TimeColumn = 1,
            NumberOfColumns = 2
        }

        static QuarterMileMainView()
        {
            // Loaded once, before the class is first used.
            DeltaSpeedFormatString = WelmeBex.Utilities.Strings.KeyValue.LocalizedValue("Start Checker Delta Speed Set Up Format");
        }
    }
}

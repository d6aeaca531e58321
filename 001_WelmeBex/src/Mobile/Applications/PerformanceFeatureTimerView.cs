/*
 * Abstract base for performance timer views. It raises TimerUpdated with elapsed times, turns a
 * timer status into status label text and records the text's height, and colours the run button's
 * title. Subclasses must assign statusLabel and startRunButton before calling the helpers that use
 * them, and must implement Reset, which the run button calls by default.
 */
using System;
using CoreGraphics;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public abstract class PerformanceFeatureTimerView : PerformanceFeaturesView
    {
        #region Constructors
        protected PerformanceFeatureTimerView(CGRect frame) : base(frame)
        {
        }
        #endregion

        #region Abstract Methods
        protected internal abstract void Reset();
        #endregion

        #region Events
        public event EventHandler<ElapsedTimeEventArgs> TimerUpdated;

        protected void OnTimerUpdated(ElapsedTimeEventArgs e)
        {
            var handler = TimerUpdated;
            if (handler != null) handler(this, e);
        }
        #endregion

        /// <summary>
        /// statusLabel must already exist; its font size, wrapping and two-line limit are set
        /// before the first text is applied.
        /// </summary>
        protected void CreateStatusLabel(DeltaSpeedTimer timer)
        {
            statusLabel.Font = statusLabel.Font.WithSize(StatusLabelFontSize);
            statusLabel.LineBreakMode = UILineBreakMode.WordWrap;
            statusLabel.Lines = 2;

            SetStatusLabelTextFromStatus(timer.Status);
        }

        /// <summary>
        /// Ready clears the label, and each other listed status shows its text from OBDApp.Text. A
        /// status with no case here leaves the previous text unchanged.
        /// </summary>
        protected void SetStatusLabelTextFromStatus(PerformanceTimerStatus status)
        {
            switch (status)
            {
                case PerformanceTimerStatus.Ready:
                {
                    statusLabel.Text = string.Empty;
                    break;
                }

                case PerformanceTimerStatus.AcquiringPIDs:
                {
                    statusLabel.Text = OBDApp.Text.AcquiringPIDs;
                    break;
                }

                case PerformanceTimerStatus.WaitingForValidPIDs:
                {
                    statusLabel.Text = OBDApp.Text.WaitingForValidPIDs;
                    break;
                }

                case PerformanceTimerStatus.WaitingForStart:
                {
                    statusLabel.Text = OBDApp.Text.WaitingForStart;
                    break;
                }

                case PerformanceTimerStatus.WaitingForFinish:
                {
                    statusLabel.Text = OBDApp.Text.WaitingForFinish;
                    break;
                }

                case PerformanceTimerStatus.Stopped:
                {
                    statusLabel.Text = OBDApp.Text.Stopped;
                    break;
                }
            }

            // The height is measured with the label's current font after the text is chosen, and
            // is stored for the subclass's layout.
            StatusLabelHeight = (float)statusLabel.Text.StringSize(statusLabel.Font).Height;
        }

        protected void SetButtonEnabledState(UIButton button, bool isEnabled)
        {
            button.Enabled = isEnabled;
            // The normal title is always white. The highlighted title is red only when the button
            // is enabled and titled ResetRun; in every other case it is light gray.
            button.SetTitleColor(UIColor.White, UIControlState.Normal);

            if (isEnabled && button.Title(UIControlState.Normal) == OBDApp.Text.ResetRun)
                button.SetTitleColor(UIColor.Red, UIControlState.Highlighted);
            else
                button.SetTitleColor(UIColor.LightGray, UIControlState.Highlighted);
        }

        protected void HandlePerformanceTimerStatusUpdated(object sender, PerformanceTimerStatusEventArgs e)
        {
            // During the black-box demo the status update is moved to the main thread. It is
            // skipped while the run button reads ResetRun, so the label is left as it is. Outside
            // the demo the label is set directly on the calling thread.
            if (ObdBase.IsBlackBoxDemoRunning)
            {
                InvokeOnMainThread(() =>
                {
                    if (startRunButton.Title(UIControlState.Normal) != OBDApp.Text.ResetRun)
                        SetStatusLabelTextFromStatus(e.Status);
                });
            }
            else
                SetStatusLabelTextFromStatus(e.Status);
        }

        /// <summary>
        /// By default a tap only resets the view; subclasses can override this to do more.
        /// </summary>
        virtual protected void StartRunButton_TouchUpInside(object sender, EventArgs e)
        {
            Reset();
        }

        #region Protected Members
        protected UILabel statusLabel;
        protected UIButton startRunButton;
        #endregion
    }
}

using System;
using System.Threading;
using CoreGraphics;
using Foundation;
using UIKit;
using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	public sealed partial class QuarterMileMainView
	{
		/// <summary>
		/// The format of a speed with its units.
		/// </summary>
		private static readonly string ResultsString = "{0} {1}";

		/// <summary>
		/// Taken while the timer's events are handed to the main thread, one at a time.
		/// </summary>
		private static readonly SemaphoreSlim gaugeDrawingThreadSemaphore = new SemaphoreSlim(1, 1);

		private bool isActive;
		private bool isInProgress;
		private NSTimer accelerationTimer;

		/// <summary>
		/// The panel in frame: the rows of the quarter mile with their times and speeds, the "1/4 mi", results and
		/// start buttons and the status, following the shared quarter-mile timer.
		/// </summary>
		public QuarterMileMainView(CGRect frame)
			: base(frame)
		{
			StatusLabelFontSize = 16;
			statusLabel = new UILabel { TextColor = Colors.White, TextAlignment = UITextAlignment.Center, BackgroundColor = UIColor.Clear };
			AddSubview(statusLabel);
			createQuarterMileDistancesView();
			foreach (PerformanceFeatureGridRow row in distanceRows.Values)
				AddSubview(row);
			createButtons();
			createQuarterMileTimer();
			UpdateUIFrames();
		}

		/// <summary>
		/// Raised when the gauges above the panel are to be hidden (while a 0-60 run waits) or shown again.
		/// </summary>
		internal event EventHandler<ValueEventArgs<bool>> SetIsHeaderHidden;

		/// <summary>
		/// The timer the panel follows (<see cref="IOSSettings.QuarterMileTimer"/>).
		/// </summary>
		private QuarterMileTimer QuarterMileTimer
		{
			get { return IOSSettings.QuarterMileTimer; }
		}

		/// <summary>
		/// Whether the panel follows the timer: while it does, the timer's events (and the app leaving the
		/// foreground) reach it.
		/// </summary>
		private bool IsActive
		{
			set
			{
				if (value == this.isActive)
					return;
				this.isActive = value;
				if (value)
				{
					UIHelper.IsInForegroundValueChanged += QuarterMileTimer.UIHelper_IsForegroundValueChanged;
					QuarterMileTimer.TimerUpdated += QuarterMileTimer_TimerUpdated;
					QuarterMileTimer.DistanceThresholdReached += QuarterMileTimer_DistanceThresholdReached;
					QuarterMileTimer.RunStarted += QuarterMileTimer_RunStarted;
					QuarterMileTimer.QuarterMileRunCompleted += QuarterMileTimer_QuarterMileRunCompleted;
					QuarterMileTimer.StatusUpdated += HandlePerformanceTimerStatusUpdated;
				}
				else
				{
					UIHelper.IsInForegroundValueChanged -= QuarterMileTimer.UIHelper_IsForegroundValueChanged;
					QuarterMileTimer.TimerUpdated -= QuarterMileTimer_TimerUpdated;
					QuarterMileTimer.DistanceThresholdReached -= QuarterMileTimer_DistanceThresholdReached;
					QuarterMileTimer.RunStarted -= QuarterMileTimer_RunStarted;
					QuarterMileTimer.QuarterMileRunCompleted -= QuarterMileTimer_QuarterMileRunCompleted;
					QuarterMileTimer.StatusUpdated -= HandlePerformanceTimerStatusUpdated;
				}
			}
		}

		/// <summary>
		/// Whether a run is being timed.
		/// </summary>
		private bool IsInProgress
		{
			get { return this.isInProgress; }
		}

		/// <summary>
		/// Whether the panel takes its superview's whole width.
		/// </summary>
		private bool IsFullWidth
		{
			get { return Superview != null && Frame.Width >= Superview.Bounds.Width; }
		}

		/// <summary>
		/// The area the panel lays its rows and buttons out in: its bounds.
		/// </summary>
		private CGRect validFrame
		{
			get { return Bounds; }
		}

		/// <summary>
		/// The speed a row shows while its line is not yet reached.
		/// </summary>
		private static string DefaultSpeedString
		{
			get { return string.Format(ResultsString, "--", OBD2Methods.GetSpeedUnitsInCurrentUnitSystem(UnitSpeed.MPH)); }
		}

		/// <summary>
		/// Shows the running time of the run in the rows ten times a second while it is timed.
		/// </summary>
		private void StartAccelerationTimer()
		{
			accelerationTimer?.Invalidate();
			DateTime started = DateTime.Now;
			accelerationTimer = NSTimer.CreateRepeatingScheduledTimer(0.1, timer =>
			{
				if (!isInProgress)
				{
					timer.Invalidate();
					return;
				}
				updateTime((DateTime.Now - started).TotalSeconds);
			});
		}

		private void OnSetIsHeaderHidden(ValueEventArgs<bool> e)
		{
			SetIsHeaderHidden?.Invoke(this, e);
		}
	}
}

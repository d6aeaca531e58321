/*
 * Splits the view into a dashboard half with four gauges arranged two by two, and a second half
 * holding the quarter-mile view. The quarter-mile view can be swapped for a delta-speed view and
 * back again. The gauges are laid out as for a side-by-side split. In portrait, Transpose is set,
 * and LayoutSubviews rotates each gauge by -90 degrees and swaps its x and y. Construction order
 * matters: the gauges must exist before DashboardItems and the smoothing setter, which write to
 * all four.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using WelmeBex.Graphing;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Shared.SensorDashboard;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    partial class PerformanceMainView : UIView
    {
        #region Private Member Variables
        private UIImageView backgroundImage;
        private QuarterMileMainView quarterMileMainView;
        private UINavigationController navigationController;
        private QuarterMileResultsViewController resultsViewController;

        private RadialGaugeDashboardItem speedGauge;
        private RadialGaugeDashboardItem rpmGauge;
        private ArcGaugeDashboardItem hpGauge;
        private ArcGaugeDashboardItem torqueGauge;
        #endregion

        #region Constructors
        /// <summary>
        /// Passing the frame to the base constructor first matters, because the half-pane split
        /// reads Frame.
        /// </summary>
        public PerformanceMainView(CGRect frame, UINavigationController navigationController) : base(frame)
        {
            this.navigationController = navigationController;
            createAllViewsAndFrames();
        }
        #endregion

        #region Overridden Methods
        public override void LayoutSubviews()
        {
            // Each layout pass recomputes every gauge's frame and transform from its
            // OriginalFrame.
            var platformContext = new PlatformContext {ViewController = navigationController};

            DashboardItems.ForEach(i => layoutDashboardItem(platformContext, i));
        }
        #endregion

        #region Private Methods
        private void createAllViewsAndFrames()
        {
            BackgroundColor = UIColor.Clear;
            CGRect dashboardFrame;
            CGRect nonDashboardFrame;

            calculateHalfPaneFrames(out dashboardFrame, out nonDashboardFrame);
            createSpeedDashboardItem();
            createEngineRPMDashboardItem();
            createEnginePowerDashboardItem();
            createTorqueDashboardItem();
            DashboardItems = new List<DashboardItem> { speedGauge, rpmGauge, hpGauge, torqueGauge };
            // Uses the non-dashboard half, which is the right half in landscape and the top half
            // in portrait.
            createAllSubviews(nonDashboardFrame);

            // Smoothing is Low only when the dashboard half is wider than the preference
            // threshold, and None otherwise.
            DashboardGaugesSmoothing = dashboardFrame.Width > PreferencesHelper.DashboardSmoothingWidthThreshold ? DashboardGaugeSmoothing.Low : DashboardGaugeSmoothing.None;
            
            updateAllFrames(dashboardFrame, nonDashboardFrame);
        }
        
        private void updateAllFrames(CGRect dashboardFrame, CGRect nonDashboardFrame)
        {
            // Each gauge is a square as large as the smaller of half the width and half the
            // height. Only the size of the dashboard frame is used. For example, 400×600 gives
            // 200-point squares at (0,0), (200,0), (0,300) and (200,300).
            float widthGauge = (float)dashboardFrame.Width / 2.0f;
            float heightGauge = (float)dashboardFrame.Height / 2.0f;
            float gaugeSize = widthGauge < heightGauge ? widthGauge : heightGauge;
            float speedX, speedY, rpmX, rpmY, pwrX, pwrY, trqX, trqY;
			
            speedX = 0; speedY = 0;
            rpmX = widthGauge; rpmY = 0;
            pwrX = 0; pwrY = heightGauge;
            trqX = widthGauge; trqY = heightGauge;
			
            speedGauge.OriginalFrame = new CGRect(speedX, speedY, gaugeSize, gaugeSize);
            rpmGauge.OriginalFrame = new CGRect(rpmX, rpmY, gaugeSize, gaugeSize);
            hpGauge.OriginalFrame = new CGRect(pwrX, pwrY, gaugeSize, gaugeSize);
            torqueGauge.OriginalFrame = new CGRect(trqX, trqY, gaugeSize, gaugeSize);
        }
        private void layoutGaugesSubviews(CGRect dashboardFrame)
        {
        }

        private void createSpeedDashboardItem()
        {
            speedGauge = new RadialGaugeDashboardItem(CGRect.Empty, PreferencesHelper.Default.AccelerationDashboardProperties, 150)
                { ShowRangeBand = true, Caption = "Speed" };

            AddSubview(speedGauge);
        }

        private void createEngineRPMDashboardItem()
        {
            // The horsepower and torque gauges below use identical dial settings; only the RPM
            // dial differs.
            var rpmDashboardProperties = new DialDashboardProperties {Range = new Range(0, 16000), LabelDivisions = 8, LabelRounding = 200, LabelPrecision = 0, OptimalMin = 4000, OptimalMax = 6000, SweepAngle = 270};

            rpmGauge = new RadialGaugeDashboardItem(CGRect.Empty, rpmDashboardProperties, true) { Caption = "Engine RPM" };
            AddSubview(rpmGauge);
        }

        private void createEnginePowerDashboardItem()
        {
            var hpDashboardProperties = new DialDashboardProperties { Range = new Range(0, 500), LabelDivisions = 5, LabelRounding = 25, LabelPrecision = 0, OptimalMin = 50, OptimalMax = 350, SweepAngle = 180 };

            hpGauge = new ArcGaugeDashboardItem(CGRect.Empty, hpDashboardProperties, true) { Caption = "Horsepower" };
            AddSubview(hpGauge);
        }

        private void createTorqueDashboardItem()
        {
            var torqueDashboardProperties = new DialDashboardProperties { Range = new Range(0, 500), LabelDivisions = 5, LabelRounding = 25, LabelPrecision = 0, OptimalMin = 50, OptimalMax = 350, SweepAngle = 180 };

            // The torque gauge receives the unit system in effect at construction.
            torqueGauge = new ArcGaugeDashboardItem(CGRect.Empty, torqueDashboardProperties, PreferencesHelper.DisplayUnitSystem) { Caption = "Torque" };
            AddSubview(torqueGauge);
        }

        internal void Reset()
        {
            // Each gauge is reset through its own OnReset.
            foreach (var item in DashboardItems) item.OnReset();
        }

        private void createAllSubviews(CGRect nonDashboardFrame)
        {
            createQuarterMileView(nonDashboardFrame);
        }

        private void calculateHalfPaneFrames(out CGRect dashboardFrame, out CGRect nonDashboardFrame)
        {
            // Frames are split only when the view is at least 200 by 100. Anything smaller leaves
            // both halves empty, which makes every gauge zero-sized, and leaves Transpose
            // unchanged.
            if (Frame.Size.Width >= 200 && Frame.Size.Height >= 100) 
            {
                if (Frame.Size.Width >= Frame.Size.Height)
                {
                    Transpose = false; //iPad landscape, iPhone landscape
                    // Landscape puts the dashboard in the left half. For example, 1024×768 gives a
                    // dashboard of (0,0,512,768) and the other pane at (512,0,512,768).
                    dashboardFrame = new CGRect(0, 0, Frame.Size.Width / 2.0f, Frame.Size.Height);
                    nonDashboardFrame = new CGRect((Frame.Size.Width/2.0f), 0, Frame.Size.Width/2.0f, Frame.Size.Height);
                }
                else 
                {
                    Transpose = true; //iPad portrait, iPhone portrait
                    // Portrait puts the dashboard in the bottom half and the other pane in the top
                    // half.
                    dashboardFrame = new CGRect(0, (Frame.Size.Height/2.0f), Frame.Size.Width, Frame.Size.Height / 2.0f);
                    nonDashboardFrame = new CGRect(0, 0, Frame.Size.Width, Frame.Size.Height/2.0f);
                }
            }
            else
            {
                dashboardFrame = CGRect.Empty;
                nonDashboardFrame = CGRect.Empty;
            }
        }
        private void createQuarterMileView(CGRect frame)
        {
            quarterMileMainView = new QuarterMileMainView(frame) { BackgroundColor = UIColor.FromRGBA(50, 50, 50, 210) };
            quarterMileMainView.ShowResults += QuarterMileMainView_ShowResults;
            quarterMileMainView.ShowDeltaSpeedView += QuarterMileMainView_ShowDeltaSpeedView;
            // Gives the first dashboard-item subview its own tint. When there is no such subview,
            // nothing is changed.
            quarterMileMainView.Subviews.FirstOrDefault(v => v is UIDashboardItemView)?.BackgroundColor = UIColor.FromRGBA(50, 50, 25, 175);
            AddSubview(quarterMileMainView);
        }
        private void createDeltaSpeedView(CGRect frame)
        {
            var deltaSpeedTimerViewController = new DeltaSpeedView(frame, navigationController);

            // This subscription is what lets the delta-speed view hand control back to the
            // quarter-mile view.
            deltaSpeedTimerViewController.ShowQuarterMileView += HandleShowQuarterMileView;

            var deltaSpeedMainView = new DeltaSpeedDashboardItemView(deltaSpeedTimerViewController);

            // Recolours the first dashboard-item subview of the delta-speed view before the view
            // is added.
            deltaSpeedMainView.Subviews.FirstOrDefault(v => v is UIDashboardItemView).BackgroundColor = UIColor.FromRGBA(50, 50, 50, 210);
            AddSubview(deltaSpeedMainView);
        }
        private void layoutDashboardItem(PlatformContext context, DashboardItem item)
        {
            var acceleratedForegroundTextDashboardItem = item as AcceleratedForegroundTextDashboardItem;
            var threshold = acceleratedForegroundTextDashboardItem?.Threshold;
            // Items of the accelerated text kind are scaled uniformly by their Threshold; every
            // other item keeps the identity transform.
            var scaling = acceleratedForegroundTextDashboardItem == null ? CGAffineTransform.MakeIdentity() : CGAffineTransform.MakeScale((nfloat)threshold, (nfloat)threshold);            
            var frame = item.OriginalFrame;
            var flip = item.Flip;

            if (Transpose)
            {
                // For a transposed layout the scaling is rotated by -90 degrees and shifted left
                // by the frame width. The frame's x/y and width/height are swapped. For example,
                // (200,0,200,200) becomes (0,200,200,200).
                scaling = CGAffineTransform.Translate(CGAffineTransform.Rotate(scaling, (nfloat)(-Math.PI / 2.0)), -frame.Size.Width, 0);
                frame = new CGRect(frame.Y, frame.X, frame.Height, frame.Width);
                flip = new PointF(flip.Y, flip.X);
            }
            
            // Apply the frame size and linear scaling transform
            item.Frame = frame;
            // Assigning the view's Transform also replaces the layer's 3D transform. The flip and
            // tilt below are therefore applied afresh on each pass rather than piling up.
            item.Transform = scaling;

            // Apply additional transform for flipping the axes
            if (flip.X != 0 && flip.Y != 0)
                item.Layer.Transform = item.Layer.Transform.Scale(flip.X, flip.Y, 1);

            // Apply 3d-transform for tilting up or down
            item.Layer.Transform = item.Layer.Transform.Rotate((nfloat)item.Tilt.DegreesToRadians(), 1, 0, 0);
            item.Layer.AnchorPointZ = 4096;
            // A negative tilt pivots about the bottom edge, and any other tilt pivots about the
            // top edge.
            item.Layer.AnchorPoint = new CGPoint(.5f, item.Tilt < 0 ? 1.0f : 0.0f);

            // Position the item to the right Frame
            item.Layer.Position = new CGPoint(frame.X + (frame.Size.Width / 2), frame.Y + (frame.Size.Height / 2));
        }
        #endregion

        #region Event Handlers
        private void QuarterMileMainView_ShowResults(object sender, EventArgs e)
        {
            // The results controller is created on first use and reused after that. The wrapping
            // view controller and popover are built anew each time.
            if (resultsViewController == null) resultsViewController = new QuarterMileResultsViewController();

            var viewController = new UIViewController();
            var dismissButton = new UIBarButtonItem(UIBarButtonSystemItem.Done) { TintColor = UIColor.White };

            var view = resultsViewController.CreateResultsView();
            // The 228×42 title label is centred 20 points above the top of the results view's
            // first subview. The centring below assumes that the results view has a first subview,
            // and that this subview has a first subview of its own.
            var statusLabel = new UILabel(new CGRect(0, 0, 228, 42)) { Center = new CGPoint(view.Frame.Width / 2, -20), TextAlignment = UITextAlignment.Center, Font = UIFont.BoldSystemFontOfSize(17), TextColor = UIColor.White, Text = "Quarter Mile Details" };

            view.Center = new CGPoint(view.Frame.Size.Width / 2, view.Frame.Size.Height / 2);
            view.Subviews[0].Center = new CGPoint(view.Frame.Size.Width / 2, view.Frame.Size.Height / 2 - 20);
            view.Subviews[0].Subviews[0].Center = new CGPoint(view.Frame.Size.Width / 2, view.Frame.Size.Height / 2 - 20);

            view.Subviews[0].AddSubviews(statusLabel);
            viewController.NavigationItem.RightBarButtonItem = dismissButton;
            viewController.View = view;

            var popup = new WhitePopover(viewController) { Background = new UIView().ToImage() };

            popup.Show();
        }

        private void QuarterMileMainView_ShowDeltaSpeedView(object sender, EventArgs e)
        {
            // Detaching the handler keeps repeated events from adding more delta-speed views. The
            // quarter-mile view stays in its field for the swap back, and its frame places the new
            // view.
            quarterMileMainView.ShowDeltaSpeedView -= QuarterMileMainView_ShowDeltaSpeedView;
            quarterMileMainView.RemoveFromSuperview();
            createDeltaSpeedView(quarterMileMainView.Frame);
        }

        private void HandleShowQuarterMileView(object sender, EventArgs e)
        {
            // Reverses the swap: the handler is attached again, every delta-speed item view is
            // removed, and the kept quarter-mile view is added back.
            quarterMileMainView.ShowDeltaSpeedView += QuarterMileMainView_ShowDeltaSpeedView;
            foreach (var deltaSpeedMainView in Subviews.OfType<DeltaSpeedDashboardItemView>())
                deltaSpeedMainView.RemoveFromSuperview();
            AddSubview(quarterMileMainView);
        }
        #endregion

        #region Properties
        public readonly object DashboardItemsSyncLock = new object();
        private List<DashboardItem> dashboardItems;
        public List<DashboardItem> DashboardItems
        {
            get { return dashboardItems; }
            private set
            {
                // Assigning the same list instance again skips the recomputation of RequiredPIDs.
                if (dashboardItems == value) return;

                dashboardItems = value;

	            // Keeps, in list order, only the items whose RequiresPID is true.
	            RequiredPIDs = DashboardItems.Where(i => i.RequiresPID).ToArray();
            }
        }

        internal DashboardGaugeSmoothing DashboardGaugesSmoothing
        {
            // Writes the same smoothing to all four gauges, so it must run only after they have
            // been created.
            set { speedGauge.Smoothing = rpmGauge.Smoothing = hpGauge.Smoothing = torqueGauge.Smoothing = value; }
        }

        internal DashboardItem[] RequiredPIDs { get; private set; }
        /// <summary>
        /// True after a portrait split, where the frame is taller than it is wide, and false after
        /// a landscape one. It drives the rotation in layoutDashboardItem.
        /// </summary>
        public bool Transpose { get; private set; }
        #endregion
    }
}

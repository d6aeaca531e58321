/*
 * An OxyPlot plot view that forwards its zooming setting to a ZoomingPanningPlot data context,
 * adds or removes pinch zooming, and raises tap and long-press events with the touch point. The
 * zooming flag is pushed to the plot on every Draw and SetNeedsDisplay, so a change takes effect
 * at the next redraw. Pinch gestures go to startZooming when they begin and to updateZooming while
 * they change.
 */
using System;
using Foundation;
using UIKit;
using CoreGraphics;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.iOS;

namespace WelmeBex.Mobile.Applications.Logs
{
    partial class GraphView : PlotView
    {
        /// <summary>
        /// True while the pinch recognizer is attached; stops SetAllowPinchScaling from adding a
        /// second one.
        /// </summary>
        bool allowPinchScaling;
        bool zoomingEnabled;

        UIPinchGestureRecognizer pinchGestureRecognizer;

        internal bool ZoomingEnabled
        {
            set
            {
                zoomingEnabled = value;
            }
        }
        /// <summary>
        /// Turns pinch scaling on or off; no separate panning state is set here.
        /// </summary>
        internal bool PanningEnabled
        {
            set
            {
                if (value)
                {
                    SetAllowPinchScaling(true);
                }
                else
                {
                    SetAllowPinchScaling(false);
                }
            }
        }

        /// <summary>
        /// Idempotent: enabling twice adds one recognizer, and disabling removes the one stored in
        /// pinchGestureRecognizer.
        /// </summary>
        void SetAllowPinchScaling(bool allowScaling)
        {
            if (allowScaling)
            {
                if (!allowPinchScaling)
                {
                    pinchGestureRecognizer = new UIPinchGestureRecognizer(HandlePinchGesture);
                    AddGestureRecognizer(pinchGestureRecognizer);
                    allowPinchScaling = true;
                }
            }
            else
            {
                if (allowPinchScaling)
                {
                    RemoveGestureRecognizer(pinchGestureRecognizer);
                    allowPinchScaling = false;
                }
            }
        }

        internal event EventHandler<GraphViewEventArgs> TapOccurred;
        protected void OnTapped(GraphViewEventArgs e)
        {
            if (TapOccurred != null)
                TapOccurred(this, e);
        }

        internal event EventHandler<GraphViewEventArgs> LongPressOccurred;
        protected void OnLongPress(GraphViewEventArgs e)
        {
            if (LongPressOccurred != null)
                LongPressOccurred(this, e);
        }

        public override void Draw(CGRect rect)
        {
            // With any other data context the zooming flag is not applied.
            if (DataContext is ZoomingPanningPlot)
            {
                ZoomingPanningPlot plot = (ZoomingPanningPlot)DataContext;

                plot.ZoomingEnabled = zoomingEnabled;
            }
            base.Draw(rect);
        }

        public void ResetAxes()
        {
            // Resets every axis of the model, undoing zoom and pan.
            Model.ResetAllAxes();
        }

        public override void SetNeedsDisplay()
        {
            if (DataContext is ZoomingPanningPlot)
            {
                ZoomingPanningPlot plot = (ZoomingPanningPlot)DataContext;
                plot.ZoomingEnabled = zoomingEnabled;
            }
            base.SetNeedsDisplay();
        }

        /// <summary>
        /// Touches pass on to the plot; a long press is raised only by the long-press recognizer
        /// (see LongPressHandler).
        /// </summary>
        public override void TouchesCancelled(NSSet touches, UIEvent evt)
        {
            base.TouchesCancelled(touches, evt);
        }

        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            base.TouchesEnded(touches, evt);
        }

        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            base.TouchesMoved(touches, evt);
        }

        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            base.TouchesBegan(touches, evt);
        }

        // implementing zooming
        public void HandlePinchGesture(UIPinchGestureRecognizer aPinchGestureRecognizer)
        {
            // The recognizer passed in replaces the stored one, which SetAllowPinchScaling later
            // removes.
            pinchGestureRecognizer = aPinchGestureRecognizer;
            // Only Began and Changed are handled; ended or cancelled pinches do nothing here.
            if (pinchGestureRecognizer.State == UIGestureRecognizerState.Began)
            {
                startZooming();
            }
            else if (pinchGestureRecognizer.State == UIGestureRecognizerState.Changed)
            {
                updateZooming();
            }
        }

        void TapHandler(UIKit.UITapGestureRecognizer recognizer)
        {
            // Raised once, when the tap completes, with X and Y in the recognizer's view
            // coordinates.
            if (recognizer.State == UIGestureRecognizerState.Ended)
            {
                GraphViewEventArgs args = new GraphViewEventArgs();
                CGPoint point = recognizer.LocationInView(recognizer.View);
                args.X = point.X;
                args.Y = point.Y;
                OnTapped(args);
            }
        }

        void LongPressHandler(UIKit.UILongPressGestureRecognizer recognizer)
        {
            // Raised when the press is first recognised, so a held press fires once.
            if (recognizer.State == UIGestureRecognizerState.Began)
            {
                GraphViewEventArgs args = new GraphViewEventArgs();
                CGPoint point = recognizer.LocationInView(recognizer.View);
                args.X = point.X;
                args.Y = point.Y;
                OnLongPress(args);
            }
        }
    }
}

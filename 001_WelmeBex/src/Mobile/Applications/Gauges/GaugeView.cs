using CoreGraphics;
using System;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using Foundation;
using ObjCRuntime;
using WelmeBex.OBD2;


namespace WelmeBex.Mobile.Applications.Gauges
{
    /// <summary>
    /// Base for dashboard gauges: edit mode, smoothing, long-press dispatch and text drawing.
    /// </summary>
    abstract class GaugeView : UIView, IPanelLayoutLocation
    {
        float startX;
        float startY;

        protected float rotationAngle;
        protected float rotationAngleSetpoint;

        // dashboard gauge editing
        bool editModeEnabled;
        internal abstract double CurrentValue { get; set; }
        internal abstract double FilterPole { set; }

        internal abstract void Deflate();
        internal abstract bool DoDrawingActivities();

        internal abstract void Invalidate();

        internal float RotationAngle
        {
            set
            {
                // Only the setpoint is stored; the current angle is left to subclasses to follow
                // it.
                rotationAngleSetpoint = value; 
            }
        }
        internal bool EditModeEnabled
        {
            set
            {
                editModeEnabled = value;
                RespondToEditModeChange();
            }
        }
        /// <summary>
        /// On sets a pole of 0.2 and Off sets 0.0; the effect depends on the subclass filter.
        /// </summary>
        internal virtual DashboardGaugeSmoothing Smoothing { 
            set
            {
                if (value == DashboardGaugeSmoothing.On)
                {
                    FilterPole = 0.2;
                }
                else
                {
                    FilterPole = 0.0;
                }
            }
        }

        void RespondToEditModeChange()
        {
            OnEditModeChanged(EventArgs.Empty);
        }


        internal event EventHandler EditModeChanged;
        void OnEditModeChanged(EventArgs e)
        {
            if (EditModeChanged != null)
                EditModeChanged(this, e);
        }


        public PanelLayoutLocation Location
        {
            get {
                return panelLayoutLocation;
            }
        }

        public GaugeView()
        {
        }

        protected PanelLayoutLocation panelLayoutLocation;
        private IOnLongClickListener longClickListener;

        private enum TouchMotion { Up, Down, Move };
        private UIPanGestureRecognizer panGesture;
        private float ParentWidth { get { return (float)Frame.Width; } }
        private float ParentHeight { get { return (float)Frame.Height; } }

        internal void SetOnLongClickListener(IOnLongClickListener listener)
        {
            longClickListener = listener;
        }
        /// <summary>
        /// The fill colour is set for the context, but DrawString takes its colour from the
        /// attributes.
        /// </summary>
        protected void drawText(CGContext context, string text, UIStringAttributes textAttributes, CGPoint location)
        {
            context.SetFillColor(textAttributes.ForegroundColor.CGColor);
            NSAttributedString attributedString = new NSAttributedString(text, textAttributes);
            attributedString.DrawString(location);
        }
        public override void Draw(CGRect rect)
        {
            CGContext context = UIGraphics.GetCurrentContext();
            DrawGlassEffect(context, SApplication.GetTransparentWhiteUIColor());
        }
        protected void DrawGlassEffect(CGContext context, UIColor solidGlassColor)
        {
        }

        /// <summary>
        /// Requires a listener to be set first, or it throws; other view types are ignored.
        /// </summary>
        private void longClickResponder(UILongPressGestureRecognizer gestureRecognizer)
        {
            UIView view = gestureRecognizer.View;

            if (view is DigitalGaugeView)
            {
                longClickListener.OnListen((DigitalGaugeView)view);
            }
            else if (view is ArcGaugeView)
            {
                longClickListener.OnListen((ArcGaugeView)view);
            }
            else if (view is RadialGaugeView)
            {
                longClickListener.OnListen((RadialGaugeView)view);
            }
        }

        private void panResponder(UIPanGestureRecognizer gestureRecognizer)
        {
        }
    }
}

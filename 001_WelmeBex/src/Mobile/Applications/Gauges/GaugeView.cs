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
    abstract partial class GaugeView : UIView, IPanelLayoutLocation
    {
        float startX;
        float startY;

        protected float rotationAngle;
        protected float rotationAngleSetpoint;

        // dashboard gauge editing
        bool editModeEnabled;
        /// <summary>
        /// The value the gauge shows; each gauge kind keeps its own copy as it smooths it.
        /// </summary>
        internal virtual double CurrentValue { get; set; }
        internal abstract double FilterPole { set; }

        internal abstract void Deflate();
        /// <summary>
        /// Whether the gauge can be drawn now: false while the view has no area yet.
        /// </summary>
        internal virtual bool DoDrawingActivities()
        {
            return Bounds.Width > 0 && Bounds.Height > 0;
        }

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
        /// Any smoothing level sets a pole of 0.2 and None sets 0.0; the effect depends on the subclass filter.
        /// </summary>
        internal virtual DashboardGaugeSmoothing Smoothing { 
            set
            {
                if (value != DashboardGaugeSmoothing.None)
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

        /// <summary>
        /// A gauge at its place on a dashboard page.
        /// </summary>
        protected GaugeView(PlatformContext context, PanelLayoutLocation panelLayoutLocation)
        {
            this.panelLayoutLocation = panelLayoutLocation;
        }

        /// <summary>
        /// A gauge at its place on a dashboard page, with the settings all gauge kinds share.
        /// </summary>
        protected GaugeView(PlatformContext context, GaugeConfiguration commonConfiguration, PanelLayoutLocation panelLayoutLocation)
            : this(context, panelLayoutLocation)
        {
        }

        /// <summary>
        /// The title the gauge shows.
        /// </summary>
        internal string Title { get; set; }

        /// <summary>
        /// The name under which the gauge kind's filter pole is kept in the settings.
        /// </summary>
        internal string FilterPoleConfigKeyword { get; set; }

        /// <summary>
        /// The scale of the screen's pixels to the view's points, by which drawing into a layer is scaled.
        /// </summary>
        protected nfloat GetViewScale()
        {
            return UIScreen.MainScreen.Scale;
        }

        /// <summary>
        /// The largest square that fits in the bounds, centred in them: round gauges are drawn in it.
        /// </summary>
        protected CGRect BoundsAdjustedForAspectRatio
        {
            get
            {
                nfloat side = (nfloat)Math.Min(Bounds.Width, Bounds.Height);
                return new CGRect(Bounds.X + (Bounds.Width - side) / 2, Bounds.Y + (Bounds.Height - side) / 2, side, side);
            }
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
            AddGestureRecognizer(new UILongPressGestureRecognizer(longClickResponder));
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
                longClickListener.OnLongClick((DigitalGaugeView)view);
            }
            else if (view is ArcGaugeView)
            {
                longClickListener.OnLongClick((ArcGaugeView)view);
            }
            else if (view is RadialGaugeView)
            {
                longClickListener.OnLongClick((RadialGaugeView)view);
            }
        }

        private void panResponder(UIPanGestureRecognizer gestureRecognizer)
        {
        }
    }
}

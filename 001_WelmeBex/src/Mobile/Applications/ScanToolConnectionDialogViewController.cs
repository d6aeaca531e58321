using System;
using System.Drawing;
using System.Timers;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using UIKit;
using Foundation;
using CoreGraphics;
using RectangleF = System.Drawing.RectangleF;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Base for screens that read from the scan tool: adds pull-to-refresh and passes adapter
    /// connect and drop events to subclasses.
    /// </summary>
    public abstract class ScanToolConnectionDialogViewController : BaseDialogViewController
    {
        /// <summary>
        /// The source of the scan tool's connection events.
        /// </summary>
        private readonly ScanTool mBroadcastReceiver = ScanTool.Instance;

        /// <summary>
        /// The scan tool the screen reads through.
        /// </summary>
        protected ScanTool ObdConnection
        {
            get { return mBroadcastReceiver; }
        }

        /// <summary>
        /// The vehicle's protocol, as the communication settings choose it (AUTO: the one the scan tool
        /// is connected on).
        /// </summary>
        protected CommunicationProtocol protocol
        {
            get { return mBroadcastReceiver.CommunicationSettings.Protocol; }
        }

        /// <summary>
        /// The background of the odd rows of a table of values.
        /// </summary>
        protected UIColor OddColor
        {
            get { return new UIColor(red: 1f, green: 1f, blue: 1f, alpha: 0.15f); }
        }

        /// <summary>
        /// The background of the even rows of a table of values.
        /// </summary>
        protected UIColor EvenColor
        {
            get { return new UIColor(red: 1f, green: 1f, blue: 1f, alpha: 0.05f); }
        }

        /// <summary>
        /// Tells the user that the screen's data could not be read.
        /// </summary>
        protected void OnShowFatalError (string message)
        {
            new UIAlertView ("Error", message, null, "OK").Show ();
        }

        /// <summary>
        /// Reads the screen's data from the scan tool.
        /// </summary>
        protected abstract void ReadData ();

        /// <summary>
        /// The scan tool is connected to the vehicle: the data is read again, on the main thread.
        /// </summary>
        protected virtual void OnConnectionEstablished ()
        {
            BeginInvokeOnMainThread (ReadData);
        }

        /// <summary>
        /// The scan tool is no longer connected: a pull-to-refresh in progress ends, as nothing can be read.
        /// </summary>
        protected virtual void OnConnectionLost ()
        {
            BeginInvokeOnMainThread (() => { if (this.RefreshControl != null) this.RefreshControl.EndRefreshing (); });
        }

        protected void SubscribePullToRefresh ()
        {
            // An existing refresh control is kept, so appearing again only reattaches the handler.
            if (this.RefreshControl == null)
                this.RefreshControl = new UIRefreshControl ();

            this.RefreshControl.TintColor = UIColor.White;
            // Paired with the unsubscribe in ViewWillDisappear; without it each appearance would
            // add another handler.
            this.RefreshControl.ValueChanged += RefreshControl_ValueChanged;
        }

        public override void ViewWillAppear (bool animated)
        {
            base.ViewWillAppear (animated);

            SubscribePullToRefresh ();

            mBroadcastReceiver.ConnectionChanged += HandleConnectionChanged;
        }

        public override void ViewWillDisappear (bool animated)
        {
            base.ViewWillDisappear (animated);

            if (this.RefreshControl != null)
                this.RefreshControl.ValueChanged -= RefreshControl_ValueChanged;

            mBroadcastReceiver.ConnectionChanged -= HandleConnectionChanged;
        }

        /// <summary>
        /// ReadData may start its work in the background and return at once, so the spinner can
        /// stop before the data arrives.
        /// </summary>
        protected void RefreshData ()
        {
            ReadData ();

            RefreshControl.EndRefreshing ();
        }

        void HandleConnectionChanged (object sender, ConnectionStateEventArgs e)
        {
            // Any state other than Connected, including transitional ones, counts as a lost
            // connection.
            if (e.CurrentConnectionState != ConnectionState.Connected) {
                OnConnectionLost ();
            } else {
                OnConnectionEstablished ();
            }
        }

        private void RefreshControl_ValueChanged (object sender, EventArgs e)
        {
            RefreshData ();
        }
    }
}

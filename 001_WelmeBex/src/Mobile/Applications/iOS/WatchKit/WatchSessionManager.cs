/*
 * Keeps one lazily created instance that can act as the watch connectivity session's delegate, and
 * starts the default session on request when the device supports it. StartSession installs the
 * given delegate, or this instance if none is given, and then activates the session. Session stays
 * null until then, and always on unsupported devices.
 */
using System;
using Foundation;
using UIKit;
using WelmeBex.Mobile.Applications;
using WatchConnectivity;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public class WatchSessionManager : WCSessionDelegate
    {
        private WatchSessionManager() : base() { }
        static WatchSessionManager _instance;

        public static WatchSessionManager Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _instance ?? (_instance = new WatchSessionManager()); }
        }

        public static bool IsSessionSupported
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return WCSession.IsSupported; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartSession(IWCSessionDelegate sessionDelegate = null)
        {
            if (WCSession.IsSupported)
            {
                Session = WCSession.DefaultSession;
                // The delegate is set before ActivateSession so that the callbacks activation
                // produces reach it.
                Session.Delegate = sessionDelegate ?? this;
                Session.ActivateSession();
            }
        }

        public WCSession Session
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
    }
}

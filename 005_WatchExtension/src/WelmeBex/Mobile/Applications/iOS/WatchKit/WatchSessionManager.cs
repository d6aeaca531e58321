/*
 * Single lazily created holder of the watch connectivity session. Where sessions are supported,
 * StartSession takes the default session, sets its delegate and activates it; elsewhere Session
 * stays null.
 */
using System;
using WatchConnectivity;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class WatchSessionManager : WCSessionDelegate
	{
		static WatchSessionManager _instance;

		WatchSessionManager()
		{
		}

		public static WatchSessionManager Instance { get { return _instance ?? (_instance = new WatchSessionManager()); } }

		public static bool IsSessionSupported { get { return WCSession.IsSupported; } }

		public void StartSession(IWCSessionDelegate sessionDelegate = null)
		{
			if (WCSession.IsSupported)
			{
				Session = WCSession.DefaultSession;
				// With no delegate given, this manager becomes the delegate; each call sets the
				// delegate again and activates again.
				Session.Delegate = sessionDelegate ?? this;
				Session.ActivateSession();
			}
		}

		public WCSession Session { get; private set; }
	}
}

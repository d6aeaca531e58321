// Stand-in of iOS's and watchOS's WatchConnectivity.WCSession (host): the link between the phone app and its watch extension, both run by this host.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Foundation;

namespace WatchConnectivity
{
	/// <summary>
	/// The session with the counterpart app: the watch extension for the phone app and the reverse. Both run in
	/// this host, each from its own assembly, and each has its own default session (the one of the assembly that
	/// asks for it). A message sent on one session reaches the delegate of the other once that is activated: it
	/// is delivered on a background thread, as on iOS, and the reply (or the error) is handed to the sender on the
	/// main thread.
	/// </summary>
	public class WCSession : NSObject
	{
		static readonly Dictionary<Assembly, WCSession> sessions = new Dictionary<Assembly, WCSession>();

		WCSession()
		{
		}

		/// <summary>
		/// Whether the device can talk to a counterpart (the host always can).
		/// </summary>
		public static bool IsSupported
		{
			get { return true; }
		}

		/// <summary>
		/// The app's session: that of the assembly whose code asks for it.
		/// </summary>
		public static WCSession DefaultSession
		{
			get
			{
				Assembly own = typeof(WCSession).Assembly;
				StackFrame caller = new StackTrace().GetFrames().FirstOrDefault(f => f.GetMethod() != null && f.GetMethod().DeclaringType != null && f.GetMethod().DeclaringType.Assembly != own);
				Assembly app = caller == null ? own : caller.GetMethod().DeclaringType.Assembly;
				lock (sessions)
				{
					WCSession session;
					if (!sessions.TryGetValue(app, out session))
					{
						session = new WCSession();
						sessions[app] = session;
					}
					return session;
				}
			}
		}

		/// <summary>
		/// Receives what the counterpart sends.
		/// </summary>
		public IWCSessionDelegate Delegate { get; set; }

		/// <summary>
		/// Whether the session has been activated.
		/// </summary>
		internal bool IsActivated { get; private set; }

		/// <summary>
		/// Starts the session: the counterpart's messages reach the delegate from now on.
		/// </summary>
		public void ActivateSession()
		{
			IsActivated = true;
		}

		/// <summary>
		/// Sends the message to the counterpart's delegate; its reply goes to replyHandler. When no counterpart
		/// session is activated with a delegate, errorHandler gets the error.
		/// </summary>
		public void SendMessage(NSDictionary<NSString, NSObject> message, WCSessionReplyHandler replyHandler, Action<NSError> errorHandler)
		{
			WCSession receiver;
			lock (sessions)
			{
				receiver = sessions.Values.FirstOrDefault(s => s != this && s.IsActivated && s.Delegate is WCSessionDelegate);
			}
			if (receiver == null)
			{
				if (errorHandler != null)
				{
					MainThreadQueue.Post(() => errorHandler(new NSError("The counterpart app is not reachable.")));
				}
				return;
			}
			WCSessionDelegate counterpart = (WCSessionDelegate)receiver.Delegate;
			Task.Run(() => counterpart.DidReceiveMessage(receiver, message, reply => MainThreadQueue.Post(() =>
			{
				if (replyHandler != null)
				{
					replyHandler(reply);
				}
			})));
		}
	}
}
